// The water layer a species lives in or a rig fishes.
public enum depth_profile { top, mid, bottom }
