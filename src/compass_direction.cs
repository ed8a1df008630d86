// The map's compass heading.
public enum compass_direction { north, east, south, west }
