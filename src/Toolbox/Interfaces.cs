namespace Eco.Welbeto.Interfaces
{
    /// <summary>
    /// Something announced at a set time of day.
    /// </summary>
    public interface IWelbetoSchedulable
    {
        string Title { get; set; }
    }

    /// <summary>
    /// Something announced every so many minutes.
    /// </summary>
    public interface IWelbetoTickable
    {
        string Title { get; set; }
    }
}
