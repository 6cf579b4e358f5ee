/*
 * Two JSON content hooks: before returns a Result, after returns a bool.
 */
using LitJson;

namespace Server
{
    public interface IAPIFlow
    {
        Result before(JsonData content);
        bool after(JsonData content);
    }
}
