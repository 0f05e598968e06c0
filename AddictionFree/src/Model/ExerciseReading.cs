/*
 * Reading variant that carries an exercise text; its Id getter returns a fixed string and its
 * reading type is Short.
 */
using Newtonsoft.Json;

namespace AddictionFree.Model
{
    public class ExerciseReading : ReadingBase
    {
        public string Exercise { get; set; }

        public override string Id
        {
            get { return "exercies"; }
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
