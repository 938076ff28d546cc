namespace PRIVIRIO
{
	/// <summary>
	/// 更新提示状态
	/// </summary>
	public enum UpdateNoticeState
	{
		/// <summary>
		/// 取消更新
		/// </summary>
		Cancel,
		/// <summary>
		/// 确定更新
		/// </summary>
		Ok
	}
}
