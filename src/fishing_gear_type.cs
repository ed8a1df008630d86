// What a piece of rod tackle is (metadata_fishing_gear.type).
public enum fishing_gear_type { bait, floater, hook, line, lure, reel, rod }
