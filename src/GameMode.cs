/// <summary>
/// Difficulty picked in the menu; selects the GameParams in use.
/// </summary>
public enum GameMode { Normal, Hard }
