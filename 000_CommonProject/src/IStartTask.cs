namespace CommonProject
{
    /// <summary>
    /// A task that StartupProject finds, creates and runs at start, in ascending Order.
    /// </summary>
    public interface IStartTask
    {
        void Run();

        int Order { get; }
    }
}
