// What a cargo display stands for in the hold.
public enum cargo_type { fish, crustaceans, shellfish }
