/*
 * Common shape of a reading: a fixed id, a long or short type, and read and visible flags.
 */
namespace AddictionFree.Model
{
    public enum ReadingType
    {
        Long,
        Short
    }

    public abstract class ReadingBase
    {
        public abstract string Id { get; }

        public bool IsRead { get; set; }

        public bool IsVisible { get; set; }

        public abstract ReadingType ReadingType { get; }
    }
}
