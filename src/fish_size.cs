// Size class of a species; picks its fish_profile in FishingManager.
public enum fish_size { very_small, small, medium, large, very_large }
