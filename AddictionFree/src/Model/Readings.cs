/*
 * Groups the five readings in one object for the app.
 */
namespace AddictionFree.Model
{
    public class Readings
    {
        public PFactReading PFact { get; set; }

        public ProgressMessageReading ProgressMessage { get; set; }

        public QuoteReading Quote { get; set; }

        public ExerciseReading Exercise { get; set; }

        public ChooseLifeReading ChooseLife { get; set; }

        public ReadingBase[] ToList()
        {
            // The array keeps this fixed order, and any reading not yet set appears in it as null.
            return new ReadingBase[] { this.PFact, this.ProgressMessage, this.Quote, this.Exercise, this.ChooseLife };
        }
    }
}
