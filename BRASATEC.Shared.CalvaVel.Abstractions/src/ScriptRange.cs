namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    /// <summary>
    /// A region of a script as character indexes.
    /// </summary>
    public class ScriptRange
    {
        public ScriptRange(int start, int stop)
        {
            Start = start;
            Stop = stop;
        }

        public int Start { get; }

        public int Stop { get; }
    }
}
