// Which mini-game boat_controls opens.
public enum minigame_type { repair, retrieve, check }
