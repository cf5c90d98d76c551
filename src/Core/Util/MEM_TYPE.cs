/*
 * Numbers memory categories for actors, skills and audio, with MEM_AMOUNT after them.
 */
namespace Core.Util
{
    public enum MEM_TYPE
    {
        MEM_ACTOR = 1,
        MEM_SKILL = 2,
        MEM_AUDIO = 3,
        MEM_AMOUNT = 4
    }
}
