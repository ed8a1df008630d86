// The rod parts the tackle box lists by category.
public enum tacklebox_menu { reel, rod, lure, line }
