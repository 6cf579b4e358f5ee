/*
 * Row that pairs an id with a key string and a content string.
 */
namespace GM
{
    using SimpleSQL;

    public class  Base_ai{
        /*ID*/
        [PrimaryKey]
        public int id {get; set;}
        public string key {get; set;}
        public string content {get; set;}
    }
}
