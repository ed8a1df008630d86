// Flag groups shown on the customize screen.
public enum flag_type { country, state, novelty }
