// Hull class of a boat.
public enum boat_size { small, medium, large, extra_large }
