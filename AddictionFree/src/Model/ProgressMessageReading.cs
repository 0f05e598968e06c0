/*
 * A long reading with the id "progressMessage". It adds an integer Index to the read and visible
 * flags from ReadingBase.
 */
namespace AddictionFree.Model
{
    public class ProgressMessageReading : ReadingBase
    {
        public int Index { get; set; }

        public override string Id
        {
            get
            {
                return "progressMessage";
            }
        }

        public override ReadingType ReadingType
        {
            get
            {
                return ReadingType.Long;
            }
        }
    }
}
