/*
 * Holds two string flag constants that share the same value, "1".
 */
namespace COM.Model
{
    public class Propertys
    {
        public const string CLIENT_ACCESS_FLG = "1";//客户端请求标志

        public const string SESSION_VALID_FLG = "1";//session有效标志
    }
}
