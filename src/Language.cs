/// <summary>
/// Lists the selectable languages; Phrase has a same-named member for each one.
/// </summary>
public enum Language
{
    English,
    French,
    German,
    Italian,
    Japanese,
    Spanish,
    Pirate,
}
