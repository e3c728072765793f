namespace Alrolix.Website.Pages
{
	/// <summary>
	/// 列表类模板解析器共用的记录编号：{OrderNumber} 标签的正序编号与倒序编号。
	/// </summary>
	public abstract class ResolverOrderNumber
	{
		/// <summary>
		/// 正序编号，由 1 开始。
		/// </summary>
		private int _OrderNumber = 1;
		/// <summary>
		/// 倒序编号。
		/// </summary>
		private int _DescOrderNumber = 0;
		/// <summary>
		/// 获取或设置倒序编号（当前记录的倒序编号）。设置时从第一条记录重新编号，通常设为要显示的记录数。
		/// </summary>
		public int DescOrderNumber
		{
			get
			{
				return this._DescOrderNumber;
			}
			set
			{
				// One resolver may serve several lists in turn, so setting the count starts
				// both numberings again.
				this._DescOrderNumber = value;
				this._OrderNumber = 1;
			}
		}
		/// <summary>
		/// 转到下一条记录的编号。每显示一条记录后调用。
		/// </summary>
		public void NextOrderNumber()
		{
			this._OrderNumber++;
			this._DescOrderNumber--;
		}
		/// <summary>
		/// 当前记录的 {OrderNumber} 标签值（选项：Desc，或 Asc|Desc,数字格式）。
		/// </summary>
		protected string OrderNumber(string option)
		{
			return TemplateTag.OrderNumber(this._OrderNumber,this._DescOrderNumber,option);
		}
	}
}
