/*
 * Named system settings set and read by key. SetValue returns the settings again so calls chain,
 * and the settings read as text list every key with its value.
 */
using System.Collections.Generic;
using System.Linq;

namespace COM.Model
{
    public class SystemCfg
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static SystemCfg cfg = new SystemCfg();

        public SystemCfg SetValue(string key, string val)
        {
            lock (values)
            {
                values[key] = val;
            }
            return this;
        }

        /// <summary>
        /// 未设置的键为空串
        /// </summary>
        public string GetValue(string key)
        {
            lock (values)
            {
                string val;
                return values.TryGetValue(key, out val) ? val : string.Empty;
            }
        }

        public static implicit operator string(SystemCfg cfg)
        {
            lock (cfg.values)
            {
                return string.Join(";", cfg.values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    public static class DataConstant
    {
        /// <summary>
        /// 日期分隔符
        /// </summary>
        public const string PUBLIC_SEPARATOR_ONE = "-";
    }
}
