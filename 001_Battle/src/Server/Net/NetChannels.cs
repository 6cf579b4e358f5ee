/*
 * Creates the single shared NetChannel on the first read of link and returns that same instance
 * afterwards.
 */
namespace Server.Net
{
    public class NetChannels
    {        
        private static NetChannel m_link = null;
        public static NetChannel link
        {
            get {
                if (m_link == null) {
                    m_link = new NetChannel();
                }
                return m_link;                 
            }
        }        
    }
}
