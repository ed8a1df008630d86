// A boat figure that level_stat_tile raises.
public enum stat_type { crew, hull, storage, fuel_capacity, gear_capacity, fish_quota, crustacean_quota, shellfish_quota }
