/*
 * A short reading with the id "quote". It adds the quote text to the read and visible flags from
 * ReadingBase.
 */
namespace AddictionFree.Model
{
    public class QuoteReading : ReadingBase
    {
        public string Quote { get; set; }

        public override string Id
        {
            get
            {
                return "quote";
            }
        }

        public override ReadingType ReadingType
        {
            get
            {
                return ReadingType.Short;
            }
        }
    }
}
