namespace App.FieldNames
{
    /// <summary>
    /// 会员编码类型
    /// </summary>
    internal class FieldNames2
    {
        /// <summary>电话</summary> 
        public const string Phone = "Phone";
        /// <summary>邮箱</summary>
        internal const string Email = "Email";
        /// <summary>邮政编码</summary>
        internal const string ZipCode = "ZipCode";
    }
}
