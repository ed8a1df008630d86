// The catch category of a species: bony fish, crustaceans or shellfish.
public enum fish_type { fish, crustaceans, shellfish }
