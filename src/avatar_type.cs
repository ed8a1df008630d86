// The player avatar's look.
public enum avatar_type { male, female }
