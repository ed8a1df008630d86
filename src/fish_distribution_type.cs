// Where a caught fish falls in its species' range, from the first quartile to legendary.
public enum fish_distribution_type { q1, q2, q3, trophy, legend }
