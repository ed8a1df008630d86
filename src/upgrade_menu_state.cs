// The two lists of the upgrade screen.
public enum upgrade_menu_state { rigs, traps }
