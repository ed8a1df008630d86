// What tapping the boat HUD notice does.
public enum notification_type { info, dock, dinghy, tender }
