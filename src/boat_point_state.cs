// State of a marina berth.
public enum boat_point_state { locked, empty, docked, auto_soak, auto_soak_finished }
