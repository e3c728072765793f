/*
 * Keeps an ordered list of dependent-news entries, each with an ID, a subject and a creation time,
 * in which no two entries share an ID. Every add path goes through AllowAdd, which drops an entry
 * whose ID is already present, so the first entry with a given ID is the one kept. A collection
 * starts empty, comes from an array, or is parsed from the text its own ToString writes. It is
 * read back by index, as an array, or through the nested enumerator, which reads the live list
 * through the indexer. Collection equality and the membership tests look only at IDs, while the
 * entry struct's Equals and hash also use the subject and time.
 */
using System;
using System.Collections;

namespace Alrolix.Website.News
{
	/// <summary>
	/// 表示依赖新闻集合，类似于哈希表的键数组的集合；主要用于DependentNews属性；可用于建立新闻之间的关联性。<para>依赖的新闻就是编写某条新闻时，必须参考其他相关新闻的信息，然后撰写出本条新闻。</para>
	/// </summary>
	public class DependentNewsAssembly : IEnumerable
	{
		/// <summary>
		/// Holds boxed DependentNewsInfo values in insertion order; every path that adds to it
		/// checks AllowAdd first, so the IDs in it stay unique.
		/// </summary>
		ArrayList _dependentNewsInfo = new ArrayList();

		/// <summary>
		/// 初始化<see cref="DependentNewsAssembly"/>类型的实例。
		/// </summary>
		public DependentNewsAssembly(){
		}
		/// <summary>
		/// 使用<see cref="DependentNewsAssembly.ToString"/>的结果来创建<see cref="DependentNewsAssembly"/>的实例。
		/// </summary>
		/// <param name="a">需要转换的文本。</param>
		public DependentNewsAssembly(string a)
		{
			// The text is read in groups of three lines (ID, subject, creation time), matching
			// what ToString writes. For "g1\nA\nt1\ng2\nB\nt2" the split gives six parts and the
			// loop reads groups at i=0 and i=3. A group whose ID line is empty is skipped, so an
			// empty string, which splits into one empty part, gives an empty collection. The time
			// goes through DateTime.Parse with the current culture, so the text must be parsed
			// under the culture that wrote it.
			string[] b = a.Split('\n');
			for( int i=0; i<b.Length; i+=3 ) {
				if( b[i].Length > 0 )
					this.Add( new DependentNewsInfo( new Guid(b[i]), b[i+1], DateTime.Parse(b[i+2]) ) );
			}
		}
		/// <summary>
		/// 使用指定的<see cref="DependentNewsAssembly.DependentNewsInfo"/>类型数组的值创建<see cref="DependentNewsAssembly"/>的实例。
		/// </summary>
		/// <param name="a">需要转换的依赖新闻结构数组。</param>
		public DependentNewsAssembly(DependentNewsInfo[] a)
		{
			// Goes through Add, so a later array element with an ID already seen is dropped and
			// the earlier one stays.
			foreach( DependentNewsInfo b in a )
				this.Add(b);
		}


		/// <summary>
		/// 获得指定索引位置处的信息。
		/// </summary>
		public DependentNewsInfo this[int index] 
		{
			get 
			{
				// Unboxes the stored struct, so the caller gets a copy; setting properties on it
				// does not change the entry held in the list.
				return ((DependentNewsInfo)_dependentNewsInfo[index]);
			}
		}
		/// <summary>
		/// 获取DependentNewsInfo类型的实例数组形式表示的DependentNewsAssembly。
		/// </summary>
		public DependentNewsInfo[] DependentNewsInfos
		{
			get
			{
				// Returns a new array of struct copies in insertion order; changing that array
				// leaves the collection unchanged.
				return (DependentNewsInfo[])this._dependentNewsInfo.ToArray(typeof(DependentNewsInfo));
			}
		}
		/// <summary>
		/// 获取当前集合的数量。
		/// </summary>
		public int Count
		{
			get{ return this._dependentNewsInfo.Count; }
		}

		/// <summary>
		/// 指示当前实例是否包含指定的信息。
		/// </summary>
		/// <param name="ID">新闻的ID。</param>
		/// <returns>如果的确包含了指定的新闻，则返回 true；否则为 false。</returns>
		public bool Contains(Guid ID)
		{
			// Linear scan over a snapshot array that matches by ID only; Subject and CreateTime
			// play no part.
			foreach( DependentNewsAssembly.DependentNewsInfo i in (DependentNewsAssembly.DependentNewsInfo[])this._dependentNewsInfo.ToArray(typeof(DependentNewsAssembly.DependentNewsInfo)) )
			{
				if( i.ID == ID )
					return true;
			}
			return false;
		}
		/// <summary>
		/// 查询当前实例是否包含指定的信息集合的任意一个。
		/// </summary>
		/// <param name="a">需要验证的信息集合。</param>
		/// <returns>如果的确包含了指定的依赖信息集合中的任意一个，则返回 true；否则为 false。</returns>
		public bool ContainsArea( DependentNewsAssembly a )
		{
			// True as soon as any ID in a is also present here; when a is empty, or the two share
			// no ID, the result is false. The nested loops make the cost the product of the two
			// counts.
			foreach( DependentNewsInfo ci in a.DependentNewsInfos )
			{
				foreach( DependentNewsInfo i in (DependentNewsAssembly.DependentNewsInfo[])this._dependentNewsInfo.ToArray(typeof(DependentNewsAssembly.DependentNewsInfo)) )
				{
					if( i.ID == ci.ID )
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 判断是否允许添加指定的键值到当前实例。
		/// </summary>
		/// <param name="ID">要测试的ID值。</param>
		/// <returns>如果确实允许添加指定的键值，则返回 true；否则为 false。</returns>
		private bool AllowAdd( Guid ID )
		{
			// A false result here is what keeps IDs unique: an entry whose ID is already stored is
			// dropped silently rather than replacing the stored one.
			foreach( DependentNewsAssembly.DependentNewsInfo i in (DependentNewsAssembly.DependentNewsInfo[])this._dependentNewsInfo.ToArray(typeof(DependentNewsAssembly.DependentNewsInfo)) )
			{
				if( i.ID == ID )
					return false;
			}
			return true;
		}
		/// <summary>
		/// 获取指定键值在此新闻依赖集合中的索引。
		/// </summary>
		/// <param name="ID">ID。</param>
		/// <returns>如果找到了，则返回一个值封闭区间为[0, Count - 1]。否则返回 -1。</returns>
		private int IndexOf(Guid ID)
		{
			// Returns the position of the first match, which is the only one because IDs are
			// unique.
			for( int i=0; i<this._dependentNewsInfo.Count; i++ )
			{
				if( ((DependentNewsInfo)this._dependentNewsInfo[i]).ID == ID )
					return i;
			}
			return -1;
		}

		/// <summary>
		/// 把指定的信息添加到实例的依赖集合末尾。
		/// </summary>
		/// <param name="a">要添加的信息。</param>
		public void Add(DependentNewsInfo a)
		{
			// Nothing is reported when the ID is already present, and the stored entry keeps its
			// own Subject and CreateTime.
			if( this.AllowAdd(a.ID) )
				this._dependentNewsInfo.Add(a);
		}
		/// <summary>
		/// 把指定的信息结构数组添加到实例的依赖集合末尾。
		/// </summary>
		/// <param name="a">要添加的信息结构数组。</param>
		public void Add(DependentNewsInfo[] a)
		{
			// Each item is checked against the list as it grows, so repeats inside the array
			// itself are also dropped after their first occurrence.
			foreach( DependentNewsInfo item in a )
				if( this.AllowAdd(item.ID) )
					this._dependentNewsInfo.Add(item);
		}
		/// <summary>
		/// 把指定的依赖集合添加到实例的依赖集合末尾。
		/// </summary>
		/// <param name="a">要添加的依赖集合。</param>
		public void Add(DependentNewsAssembly a)
		{
			// Applies the same ID check to each entry of a, taken in a's order.
			foreach( DependentNewsInfo item in a )
				if( this.AllowAdd(item.ID) )
					this._dependentNewsInfo.Add(item);
		}
		/// <summary>
		/// 从当前依赖新闻集合中移除指定ID的新闻信息。
		/// </summary>
		/// <param name="ID">需要移除的依赖新闻的ID。</param>
		public void Subtract( Guid ID )
		{
			// Because IDs are unique, removing the one match removes the ID entirely; an absent ID
			// leaves the collection unchanged.
			int i = this.IndexOf(ID);
			if(i!=-1) this._dependentNewsInfo.RemoveAt(i);
		}
		/// <summary>
		/// 用于移除此<see cref="DependentNewsAssembly"/>实例中的所有信息。
		/// </summary>
		public void Clear()
		{
			this._dependentNewsInfo.Clear();
		}

		/// <summary>
		/// 获取依赖新闻集合的哈希代码。
		/// </summary>
		/// <returns>依赖新闻集合的哈希代码。</returns>
		public override int GetHashCode()
		{
			// XOR of the entry hashes, so entry order does not matter and an empty collection
			// hashes to 0; each entry hash mixes its ID, Subject and CreateTime.
			int hashCode = 0;
			foreach( DependentNewsAssembly.DependentNewsInfo i in this )
			{
				hashCode = hashCode ^ i.GetHashCode();
			}
			return hashCode;
		}
		/// <summary>
		/// 用指定的对象验证当前对象。
		/// </summary>
		/// <param name="o">需要比较的对象。</param>
		/// <returns>如果所有的值都完全相等返回true；否则返回false。</returns>
		public override bool Equals(object o)
		{
			if( o == null || this.GetType() != o.GetType() )
			{
				return false;
			}
			DependentNewsAssembly dependentNewsAssembly = (DependentNewsAssembly)o;
			// With IDs unique on both sides, equal counts plus every ID of the other found here
			// mean both hold the same set of IDs in any order, e.g. {A,B} equals {B,A}; subjects
			// and times are not compared.
			if( this.Count != dependentNewsAssembly.Count )
				return false;
			foreach( DependentNewsAssembly.DependentNewsInfo i in dependentNewsAssembly )
			{
				if( !this.Contains(i.ID) )
					return false;
			}
			return true;
		}
		/// <summary>
		/// 用指定的对象验证当前对象。
		/// </summary>
		/// <param name="dependentNewsAssembly">相应的实例的集合。</param>
		/// <returns>如果所有的值都完全相等返回true；否则返回false。</returns>
		public bool Equals(DependentNewsAssembly dependentNewsAssembly)
		{
			// Same ID-set comparison as Equals(object), without the null and type check.
			if( this.Count != dependentNewsAssembly.Count )
				return false;
			foreach( DependentNewsAssembly.DependentNewsInfo i in dependentNewsAssembly )
			{
				if( !this.Contains(i.ID) )
					return false;
			}
			return true;
		}
		/// <summary>
		/// 用指定的对象验证当前对象。
		/// </summary>
		/// <param name="a">相应的实例的集合。</param>
		/// <param name="b">相应的实例的集合。</param>
		/// <returns>如果所有的值都完全相等返回true；否则返回false。</returns>
		public static bool Equals(DependentNewsAssembly a, DependentNewsAssembly b)
		{
			// Same comparison run from a's side: counts first, then each ID of a looked up in b.
			if( b.Count != a.Count )
				return false;
			foreach( DependentNewsAssembly.DependentNewsInfo i in a )
			{
				if( !b.Contains(i.ID) )
					return false;
			}
			return true;
		}
		/// <summary>
		/// 获取依赖新闻集合的文本描述。
		/// </summary>
		/// <returns>相应的值。</returns>
		/// <remarks><para>此方法是为了存储的方便专门设计的。用法举例：</para>
		/// <para><b>ID\nSubject\nCreateTime\nID\nSubject\nCreateTime</b></para>
		/// <para><b>ID\nSubject\nCreateTime</b></para></remarks>
		public string ToString()
		{
			// Writes each entry as ID, subject and time on three lines joined by "\n", with no
			// newline after the last entry, so splitting gives exactly three parts per entry for
			// the string constructor. Newlines in a subject become spaces and a null subject
			// becomes empty, which keeps the groups aligned. An empty collection gives an empty
			// string, and the time uses DateTime's default current-culture format.
			string NewLine = "\n";
			DependentNewsInfo[] dependentNewsInfo = DependentNewsInfos;
			string text = "";
			for( int i=0; i<dependentNewsInfo.Length; i++){
				if(i==((this.Count)-1)){
					//这里区分最后一个信息只是为了使解析时方便。
					text += dependentNewsInfo[i].ID.ToString() + NewLine + (dependentNewsInfo[i].Subject + "").Replace('\n', ' ') + NewLine + dependentNewsInfo[i].CreateTime;
				}else{
					text += dependentNewsInfo[i].ID.ToString() + NewLine + (dependentNewsInfo[i].Subject + "").Replace('\n', ' ') + NewLine + dependentNewsInfo[i].CreateTime + NewLine;
				}
			}
			return text;
		}
		/// <summary>
		/// 创建当前对象的副本。
		/// </summary>
		/// <returns>当前对象的副本。</returns>
		public DependentNewsAssembly Copy()
		{
			// Builds a fresh collection of struct copies in the same order, so later adds or
			// removals on either collection do not affect the other.
			DependentNewsAssembly target = new DependentNewsAssembly();
			foreach( DependentNewsAssembly.DependentNewsInfo i in this )
			{
				if( target.AllowAdd(i.ID) )
				{
					target._dependentNewsInfo.Add(i);
				}
			}
			return target;
		}
		/// <summary>
		/// 把当前集合的值拷贝到另一个实例。
		/// </summary>
		/// <param name="a">相应的实例的集合。</param>
		public void CopyTo( DependentNewsAssembly a )
		{
			// The target is cleared first, so afterwards it holds exactly this collection's
			// entries in this order, not a merge of the two.
			a.Clear();
			foreach( DependentNewsAssembly.DependentNewsInfo i in this )
			{
				if( a.AllowAdd(i.ID) )
				{
					a._dependentNewsInfo.Add(i);
				}
			}
		}
		/// <summary>
		/// 把一个<see cref="DependentNewsAssembly"/>类型的对象中的值复制到另一个实例的对应值中。
		/// </summary>
		/// <param name="a">源对象。</param>
		/// <param name="b">目标对象。</param>
		public static void Copy( DependentNewsAssembly a, DependentNewsAssembly b )
		{
			// Copies from a into b; b's previous contents are discarded.
			a.CopyTo(b);
		}

		/// <summary>
		/// 返回集合中的枚举数对象。
		/// </summary>
		/// <returns>可用于循环访问集合的枚举数对象。</returns>
		private DependentNewsAssemblyEnumerator GetEnumerator()
		{
			return new DependentNewsAssemblyEnumerator(this);
		}
		/// <summary>
		/// 返回循环访问集合的枚举数。
		/// </summary>
		/// <returns>可用于循环访问集合的 System.Collections.IEnumerator 对象。</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// 实现IEnumerator接口。
		/// </summary>
		public class DependentNewsAssemblyEnumerator : IEnumerator
		{
			int nIndex;
			DependentNewsAssembly collection;
			/// <summary>
			/// 使用指定的实例初始化一个新实例。
			/// </summary>
			/// <param name="coll">指定的实例。</param>
			public DependentNewsAssemblyEnumerator(DependentNewsAssembly coll)
			{
				collection = coll;
				// Starts before the first element, so MoveNext must be called before Current is
				// read.
				nIndex = -1;
			}

			/// <summary>
			/// 将枚举数重置为初始状态，该状态位于集合中第一个元素的前面。
			/// </summary>
			public void Reset()
			{
				nIndex = -1;
			}

			/// <summary>
			/// 将枚举数推进到集合的下一个元素。
			/// </summary>
			/// <returns>如果枚举数成功地推进到下一个元素，则为 true；如果枚举数越过集合的结尾，则为 false。</returns>
			public bool MoveNext()
			{
				// Advances first and then tests against the live Count, so entries added during
				// enumeration are reached and removals can end it sooner.
				nIndex++;
				return(nIndex < collection.Count);
			}
			/// <summary>
			/// 获取集合中的当前元素。
			/// </summary>
			public DependentNewsInfo Current
			{
				get
				{
					// Reads through the collection's indexer, so reading Current before the first
					// MoveNext or past the end asks the ArrayList for an out-of-range index, which
					// throws.
					return(collection[nIndex]);
				}
			}
			/// <summary>
			/// 获取集合中的当前元素。
			/// </summary>
			object IEnumerator.Current
			{
				get
				{
					return(Current);
				}
			}

		}
		/// <summary>
		/// 表示依赖新闻的结构。
		/// </summary>
		public struct DependentNewsInfo
		{
			/// <summary>
			/// 标识此新闻的ID值。
			/// </summary>
			public Guid ID
			{
				get{ return _ID; }
				set{ _ID = value;}
			}
			/// <summary>
			/// 标题。
			/// </summary>
			public string Subject
			{
				get{ return _Subject; }
				set{ _Subject = value; }
			}
			/// <summary>
			/// 新闻的创建时间(一般即是发布时间)。
			/// </summary>
			public System.DateTime CreateTime
			{
				get{ return _CreateTime; }
				set{ _CreateTime = value; }
			}
			private Guid _ID;
			private string _Subject;
			private DateTime _CreateTime;

			/// <summary>
			/// 构造一个新的DependentNewsInfo实例。
			/// </summary>
			/// <param name="ID">新闻的ID值。</param>
			/// <param name="Subject">新闻的标题。</param>
			/// <param name="CreateTime">新闻的创建时间(一般即是发布时间)。</param>
			public DependentNewsInfo( Guid ID, string Subject, DateTime CreateTime )
			{
				this._ID = ID;
				this._Subject = Subject;
				this._CreateTime = CreateTime;
			}
			/// <summary>
			/// 获取当前信息结构的文本描述值。
			/// </summary>
			/// <returns>当前信息结构的文本描述值。</returns>
			public string ToString()
			{
				// Leaves CreateTime out of the text.
				return "ID=" + this.ID.ToString() + ";Subject=" + this.Subject;
			}

			/// <summary>
			/// 比较两个<see cref="DependentNewsAssembly.DependentNewsInfo"/>结构是否相等。
			/// </summary>
			/// <param name="a">一个结构。</param>
			/// <param name="b">另一个结构。</param>
			/// <returns>若相等，返回 true；否则返回 false。</returns>
			public static bool operator==( DependentNewsInfo a , DependentNewsInfo b )
			{
				// == and != compare only ID, while Equals also compares Subject and CreateTime, so
				// two entries with one ID and different subjects are == but not Equals.
				return a._ID==b._ID;
			}
			/// <summary>
			/// 比较两个<see cref="DependentNewsAssembly.DependentNewsInfo"/>结构是否不相等。
			/// </summary>
			/// <param name="a">一个结构。</param>
			/// <param name="b">另一个结构。</param>
			/// <returns>若不相等，返回 true；否则返回 false。</returns>
			public static bool operator!=( DependentNewsInfo a , DependentNewsInfo b )
			{
				return a._ID!=b._ID;
			}
			/// <summary>
			/// 用指定的对象验证当前对象。
			/// </summary>
			/// <param name="o">需要比较的对象。</param>
			/// <returns>如果所有的值都完全相等返回true；否则返回false。</returns>
			public override bool Equals(object o)
			{
				if( o == null || this.GetType() != o.GetType() )
				{
					return false;
				}
				DependentNewsInfo newsDependent = (DependentNewsInfo)o;
				return this._ID == newsDependent._ID && this._Subject == newsDependent._Subject && this._CreateTime == newsDependent._CreateTime;
			}
			/// <summary>
			/// 用指定的对象验证当前对象。
			/// </summary>
			/// <param name="newsDependent">要判断的对象。</param>
			/// <returns>如果所有的值都完全相等返回true；否则返回false。</returns>
			public bool Equals(DependentNewsInfo newsDependent)
			{
				return this._ID == newsDependent._ID && this._Subject == newsDependent._Subject && this._CreateTime == newsDependent._CreateTime;
			}
			/// <summary>
			/// 用指定的对象验证当前对象。
			/// </summary>
			/// <param name="a">要判断的对象。</param>
			/// <param name="b">要判断的对象。</param>
			/// <returns>如果所有的值都完全相等返回true；否则返回false。</returns>
			public static bool Equals(DependentNewsInfo a, DependentNewsInfo b)
			{
				return a._ID == b._ID && a._Subject == b._Subject && a._CreateTime == b._CreateTime;
			}

			/// <summary>
			/// 返回此实例的哈希代码，由ID、标题和创建时间计算得到。
			/// </summary>
			/// <returns>此实例的哈希代码。</returns>
			public override int GetHashCode()
			{
				// Combines all three fields by XOR, in line with Equals rather than with ==.
				return this._ID.GetHashCode() ^ this._Subject.GetHashCode() ^ this._CreateTime.GetHashCode();
			}

			#region 数据封装、转换为数据表 ConvertToDataTable( DependentNewsInfo[] dependentNewsInfo)

			/// <summary>
			/// 将DependentNewsInfo类型的数组对象转换为新的DataTable数据表类型对象。
			/// </summary>
			/// <param name="dependentNewsInfo">源对象。</param>
			/// <returns>转换得到的新对象。</returns>
			public static System.Data.DataTable ConvertToDataTable( DependentNewsInfo[] dependentNewsInfo )
			{
				// Builds a table named DependentNewsInfo with typed ID, Subject and CreateTime
				// columns and one row per array element in order; an empty array gives the columns
				// with no rows.
				System.Data.DataTable dataTable = new System.Data.DataTable("DependentNewsInfo");
				System.Data.DataColumnCollection dataColumns = dataTable.Columns;
				dataColumns.AddRange(
					new System.Data.DataColumn[] 
					{
						new System.Data.DataColumn("ID",typeof(Guid)),
						new System.Data.DataColumn("Subject",typeof(string)),
						new System.Data.DataColumn("CreateTime",typeof(DateTime))
					}
					);
				foreach( DependentNewsInfo i in dependentNewsInfo)
				{
					System.Data.DataRow row = dataTable.NewRow();
					row["ID"] = i.ID;
					row["Subject"] = i.Subject;
					row["CreateTime"] = i.CreateTime;
					dataTable.Rows.Add(row);
				}
				return dataTable;
			}
			/// <summary>
			/// 将DependentNewsInfo类型的数组对象封装为一个新的DataSet数据集对象。
			/// </summary>
			/// <param name="dependentNewsInfo">需要封装的对象。</param>
			/// <returns>封装后的对象。</returns>
			public static System.Data.DataSet ConvertToDataSet( DependentNewsInfo[] dependentNewsInfo )
			{
				// Wraps the table from ConvertToDataTable in a data set of the same name that
				// holds only that table.
				System.Data.DataTable dataTable = ConvertToDataTable(dependentNewsInfo);
				System.Data.DataSet dataSet = new System.Data.DataSet("DependentNewsInfo");
				dataSet.Tables.Add(dataTable);
				return dataSet;
			}

			#endregion
		}
	}
}
