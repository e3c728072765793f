/*
 * Builds the design-time preview of a ListReview control as HTML. Initialize keeps the control.
 * GetDesignTimeHtml then reads the control's display properties and renders one sample review per
 * record slot through a fresh ResolverNewsReviewInfo. It lays the results out in a Table and
 * returns the rendered markup. With MaxCell 1 all slots share one cell, joined by Prefix,
 * Separator and Suffix; otherwise each slot gets its own cell, MaxCell to a row. Initialize has to
 * run first, because every other member reads the stored control.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace Alrolix.Website.WebControls
{
	/// <summary>
	///评论列表设计器。
	/// </summary>
	public class ListReviewDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Stored by Initialize and null before that call; Count and GetDesignTimeHtml both read
		/// the control through it.
		/// </summary>
		private ListReview listFile = null;
		private Alrolix.Website.Pages.ResolverNewsReviewInfo ResolverInfo = null;

		/// <summary>
		/// 实例化 ListReviewDesigner 类的新实例。
		/// </summary>
		public ListReviewDesigner()
		{
		}

		/// <summary>
		/// 获取需要显示的记录数量。
		/// <para>若控件的 Count 属性为 -1，则设计器用缺省的 10 个记录进行临时代替。</para>
		/// </summary>
		int Count
		{
			get
			{
				// -1 is replaced by 10 so the preview still shows rows. Any other value, including
				// 0 or a negative number, passes through unchanged.
				if (this.listFile.Count == -1)
					return 10;
				else
					return this.listFile.Count;
			}
		}

		/// <summary>
		/// 通过实现此方法可以初始化设计器并给它提供一个组件。
		/// </summary>
		/// <param name="component">要与设计器关联的组件。通常，该组件是一个控件。</param>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			this.listFile = (ListReview) component;
			base.Initialize(component);
		}

		/// <summary>
		/// 返回用于表示运行时控件的设计时 HTML。
		/// </summary>
		/// <returns>设计时 HTML。</returns>
		public override string GetDesignTimeHtml()
		{
			try
			{
				// Zero slots previews the control's DefaultValue instead of a table. A negative
				// count other than -1 gets past this check and yields a table with no records.
				if(this.Count == 0)
					return this.listFile.DefaultValue;
				// A new resolver is made on each call and seeded with the slot count, so numbering
				// restarts whenever the preview is redrawn. NextOrderNumber is then called once
				// per slot.
				this.ResolverInfo = new Alrolix.Website.Pages.ResolverNewsReviewInfo();
				this.ResolverInfo.DescOrderNumber = this.Count;
				StringWriter stringWriter = new StringWriter();
				HtmlTextWriter writer =	new HtmlTextWriter (stringWriter);
				//构造列表结构
				Table t = new Table();
				t.ApplyStyle(this.listFile.ControlStyle);
				t.CopyBaseAttributes(this.listFile);
				//若是单列显示。
				if(this.listFile.MaxCell == 1)
				{
					TableRow r = new TableRow();
					TableCell c = new TableCell();
					r.Cells.Add(c);
					string text = "";
					if(this.Count > 0)
					{
						text = this.listFile.Prefix;
						for(int i = 0; i<this.Count; i++)
						{
							if(i == 0)
							{
								// Odd indexes use AlternatingTemplateText, but only when it is
								// non-empty. Every slot resolves the same sample record, so the
								// preview repeats one review.
								text += this.ResolverInfo.ResolveNewsReviewInfo
									(Alrolix.Website.WebControls.Designer.ResolverNewsReviewInfo.newsReviewInfo
									, (i%2==1 && this.listFile.AlternatingTemplateText != "")?this.listFile.AlternatingTemplateText:this.listFile.TemplateText);
							}
							else
							{
								// The separator goes only between neighbouring slots, never before
								// the first one.
								text += this.listFile.Separator
									+ this.ResolverInfo.ResolveNewsReviewInfo
									(Alrolix.Website.WebControls.Designer.ResolverNewsReviewInfo.newsReviewInfo
									, (i%2==1 && this.listFile.AlternatingTemplateText != "")?this.listFile.AlternatingTemplateText:this.listFile.TemplateText);
							}
							this.ResolverInfo.NextOrderNumber();
						}
						text += this.listFile.Suffix;
					}
					c.Text = text;
					t.Rows.Add(r);
				}else
				{//若是多单元格布局
					TableRow r = null;
					int row = 0;
					int cellColumn = 0;

					for(int i = 0; i< this.Count; i++)
					{
						if(cellColumn == 0)
						{
							r = new TableRow();
							t.Rows.Add(r);
						}

						TableCell c = new TableCell();
						r.Cells.Add(c);
						// Here alternation follows the row, not the slot. With MaxCell 3, slots 3
						// to 5 form row 1 and use the alternating template.
						c.Text = this.listFile.Prefix
							+ this.ResolverInfo.ResolveNewsReviewInfo
							(Alrolix.Website.WebControls.Designer.ResolverNewsReviewInfo.newsReviewInfo
							, (row%2==1 && this.listFile.AlternatingTemplateText != "")?this.listFile.AlternatingTemplateText:this.listFile.TemplateText)
							+ this.listFile.Suffix;
						this.ResolverInfo.NextOrderNumber();
						cellColumn ++;
						if(cellColumn >= this.listFile.MaxCell)
						{
							row ++;
							cellColumn = 0;
						}

					}
					// Pads the last row with empty cells. For example, 7 slots with MaxCell 3
					// leave cellColumn at 1, so two blank cells are added.
					if(cellColumn > 0 && cellColumn < this.listFile.MaxCell)
					{
						for(; cellColumn < this.listFile.MaxCell; cellColumn++)
						{
							TableCell c = new TableCell();
							r.Cells.Add(c);
						}
					}
				}
				t.RenderControl(writer);
				return stringWriter.ToString();
			}
			catch(Exception excp)
			{
				// Any failure is shown in the designer as the exception text instead of a preview.
				return excp.ToString();
			}
		}
	}
}
