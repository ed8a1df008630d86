// What a map pin marks. map_menu sorts its pop-ups by this order.
public enum pin_type { auto_soak, boat, chest, fish, landmark, lighthouse, location, region, results, trap, waypoint }
