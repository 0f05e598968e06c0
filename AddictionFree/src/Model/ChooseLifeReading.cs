/*
 * Reading variant with a settable Index; its Id getter returns the constant "chooseLife" and it
 * reports the Short reading type.
 */
using Newtonsoft.Json;

namespace AddictionFree.Model
{
    public class ChooseLifeReading : ReadingBase
    {
        public int Index { get; set; }

        public override string Id
        {
            get { return "chooseLife"; }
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
