/*
 * Languages the app supports; Arabic selects the Arabic text branches.
 */
namespace AddictionFree.Model
{
    public enum AppLanguageEnum
    {
        English,
        Arabic
    }
}
