// The bait in a trap or on a hook; metadata.preferred_bait compares against it.
public enum bait_type { none, fish, squid, shrimp, crab }
