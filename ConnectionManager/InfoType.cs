/*
 * Classifies a piece of information as an error, a warning or empty.
 */
namespace ConnectionManager
{
    enum InfoType
    {
        Error,
        Warning,
        Empty
    };
}
