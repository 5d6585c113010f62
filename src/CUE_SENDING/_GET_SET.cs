/*
 * Marks a cue entry as empty, get or set; EMPTY is the zero default.
 */
namespace CUE_SENDING
{
    enum _GET_SET
    {
        EMPTY = 0,
        GET,
        SET
    }
}
