/// <summary>
/// Lists the three fade-cancel choices: Source, Target and Current.
/// </summary>
public enum FadeCancelOptions
{
    Source,
    Target,
    Current
}
