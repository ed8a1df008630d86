// Which window the info stripe opens for a queued notice.
public enum message_type { text, picture, flag, achievement, contract }
