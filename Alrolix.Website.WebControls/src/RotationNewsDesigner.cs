/*
 * Builds the design-surface preview for a RotationNews control. Initialize stores the control.
 * GetDesignTimeHtml resolves TemplateText once against the static ResolverNewsInfo.newsInfoList
 * sample and renders it inside a Panel styled like the control. A count of zero or below shows
 * DefaultValue, and any exception is returned as the preview text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.WebControls.Designer;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	/// 用于新闻轮换标题控件（RotationNews）的设计时类。
	/// </summary>
	public class RotationNewsDesigner : System.Web.UI.Design.ControlDesigner
	{
		#region public RotationNewsDesigner()
        /// <summary>
        ///  初始化类<see cref="Alrolix.Website.WebControls.RotationNewsDesigner" />的新实例。
        ///</summary>
		public RotationNewsDesigner() 
		{
		}
		#endregion
		/// <summary>
		/// 用户控件。
		/// </summary>
		private RotationNews listNews=null;
		#region private Count
		/// <summary>
		/// 最大新闻数量。
		/// </summary>
		/// <remarks>当值为-1时，（表示获取所有记录）设计器中显示最近10条新闻。</remarks>
		private int Count
		{
			get
			{
				// -1 (no limit) is previewed as 10 items. Other values pass through, and zero or
				// below leads to DefaultValue.
				if(this.listNews.Count==-1) return 10;
				return this.listNews.Count;
			}
		}
		#endregion

		#region public override void Initialize(IComponent component)
		/// <summary>
		/// 设计时类声明初始化。
		/// </summary>
		/// <param name="component">与此设计器关联的 Component。</param>
		public override void Initialize(IComponent component)
		{
			this.listNews=(RotationNews)component;
			base.Initialize(component);
		}
		#endregion
        /// <summary>
        /// 已解析的新闻信息类。 
        /// </summary>
		private ResolverNewsInfo ResolverInfo=null;
		#region public override string GetDesignTimeHtml()
		/// <summary>
		/// 获取在设计时向用户显示空间的 HTML 标记。
		/// </summary>
		/// <returns>HTML 标记。</returns>
		public override string GetDesignTimeHtml()
		{
			try
			{
				//设计时，获取前10条新闻。
				if(this.Count>0) 
				{	
					this.ResolverInfo=new ResolverNewsInfo();
					// The preview resolves TemplateText a single time and ignores
					// AlternatingTemplateText. Only the template's line breaks are stripped here,
					// not those in the rendered Panel markup.
					this.ResolverInfo.DescOrderNumber=Count;
					StringWriter tw=new StringWriter();
					HtmlTextWriter hw=new HtmlTextWriter(tw);
					Panel panel=new Panel();
					//复制样式
					panel.ApplyStyle(this.listNews.ControlStyle);
					panel.CopyBaseAttributes(this.listNews);
					//添加控件
					panel.Controls.Add(new LiteralControl(ResolverInfo.ResolveNewsInfo(ResolverNewsInfo.newsInfoList,this.listNews.TemplateText).Replace("\r","").Replace("\n","")));
					panel.RenderControl(hw);
					return tw.ToString();
				}
				else 
				{
					return this.listNews.DefaultValue.Replace("\r","").Replace("\n","");
				}
			}
			catch(Exception ex)
			{
				return ex.ToString();
			}
		}
		#endregion
	}
}
