using Newtonsoft.Json;

namespace AddictionFree.Model
{
    /// <summary>
    /// Long reading with the fixed Id "pfact". Index picks the entry to show.
    /// </summary>
    public class PFactReading : ReadingBase
    {
        public int Index { get; set; }

        public override string Id
        {
            get { return "pfact"; }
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
