using System;
using System.Collections;

namespace Alrolix.Website.User {
	/// <summary>
	/// 提供多个用户基本类型。
	/// </summary>
	public class UserAssembly : IEnumerable {
		/// <summary>
		/// 新建 Alrolix.Website.User.UserAssembly 类型的实例。
		/// </summary>
		public UserAssembly() {
		}

		/// <summary>
		/// 该用户集合中的索引器。
		/// </summary>
		public UserInfo this[int index] {
			// Throws if index is outside 0..Count-1; no range check is done here.
			get {
				return (UserInfo)_userInfo[index];
			}
		}
		/// <summary>
		/// Alrolix.Website.User.UserInfo 类的数组。
		/// </summary>
		public UserInfo[] Users {
			get {
				// Returns a new array each call, so callers may modify it without changing the
				// collection.
				return (UserInfo[])_userInfo.ToArray(typeof(UserInfo));
			}
		}
		/// <summary>
		/// 该集合中的对象数量。
		/// </summary>
		public int Count {
			get {
				return _userInfo.Count;
			}
		}
		private ArrayList _userInfo = new ArrayList();
		/// <summary>
		/// 确定某用户是否属于该集合。
		/// <param name="a">判断某用户，ID是否属于该集合。</param>
		/// </summary>
		public bool Contains(UserInfo a) {
			// Matches by ID only, so a different object with the same ID counts as contained; a
			// null argument throws.
			foreach (UserInfo _user in this.Users) {
				if (_user.ID==a.ID) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Rejects a user whose ID already exists or whose UserName matches ignoring case, e.g.
		/// "Admin" blocks "ADMIN". A null UserName on either side throws.
		/// </summary>
		private bool AllowAdd(UserInfo a) {
			foreach(UserInfo _user in this.Users) {
				if(_user.ID == a.ID || _user.UserName.ToUpper() == a.UserName.ToUpper()) {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// 获得指定用户对象的位置索引。
		/// <param name="a">需要获得该用户对象所在集合中的位置索引。</param>
		/// </summary>
		private int IndexOf(UserInfo a) {
			if(a == null) {
				throw new ArgumentNullException("参数“a”不允许为空引用 NULL。","a");
			}
			for (int i = 0; i < this._userInfo.Count; i++) {
				UserInfo _a = (UserInfo)this._userInfo[i];
				if (_a.ID == a.ID) {
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// 添加一个用户。
		/// </summary>
		/// <param name="a">需要添加到集合的用户。</param>
		public void Add(UserInfo a) {
			// Duplicates are dropped silently, so callers cannot tell from this call whether the
			// user was added.
			if(AllowAdd(a)) {
				_userInfo.Add(a);
			}
		}
		/// <summary>
		/// 添加多个用户。
		/// </summary>
		/// <param name="a">需要添加到该集合的一个新的对象集合。</param>
		public void Add(UserAssembly a) {
			// Each item is checked against entries added earlier in this loop too, so duplicates
			// inside the source collapse to the first one.
			foreach (UserInfo _a in a) {
				if(AllowAdd(_a)) {
					_userInfo.Add(_a);
				}
			}
		}
		/// <summary>
		/// 添加多个用户。
		/// </summary>
		/// <param name="a">UserInfo 类的数组。</param>
		public void Add(UserInfo[] a) {
			foreach(UserInfo _a in a) {
				if(AllowAdd(_a)) {
					this._userInfo.Add(_a);
				}
			}
		}
		/// <summary>
		/// 从该集合中移除某个用户。
		/// <param name="a">移除的用户。</param>
		/// </summary>
		public void Remove(UserInfo a) {
			// Removes by ID, not by reference, so any object carrying the same ID removes the
			// stored entry.
			int i = IndexOf(a);
			if(i!=-1) {
				this._userInfo.RemoveAt(i);
			}
		}
		/// <summary>
		/// 从该集合中移除全部用户。
		/// </summary>
		public void Clear() {
			this._userInfo.Clear();
		}
		/// <summary>
		/// 返回该实例的哈希值。
		/// </summary>
		public override int GetHashCode() {
			// XOR of the member hashes is independent of order, and an empty collection hashes to
			// 0.
			int i=0;
			foreach (UserInfo user in this) {
				i ^= user.GetHashCode();
			}
			return i;
		}
		#region 应实现的接口
		/// <summary>
		/// 返回一个枚举器对象 UserAssemblyEnumerator，以在 Alrolix.Website.User.UserAssembly 对象中用来循环访问。
		/// </summary>
		private UserAssemblyEnumerator GetEnumerator() {
			return new UserAssemblyEnumerator(this);
		}
		System.Collections.IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
		#endregion
		#region 定义 UserAssemblyEnumerator 类
		/// <summary>
		/// 提供一个特定 Alrolix.Website.User.UserAssembly 类型的枚举器。
		/// </summary>
		public class UserAssemblyEnumerator : IEnumerator {
			private int nIndex;
			private UserAssembly collection;
			/// <summary>
			/// 构造新的实例。
			/// </summary>
			/// <param name="coll">传入需要枚举器枚举的集合</param>
			public UserAssemblyEnumerator(UserAssembly coll) {
				collection = coll;
				nIndex = -1;
			}
			/// <summary>
			/// 将枚举数重置到集合的开头。此方法必须在 System.Collections.IEnumerator.MoveNext
			/// 之前调用,然后 System.Collections.IEnumerator.Current 才是有效的。
			/// </summary>
			public void Reset() {
				nIndex = -1;
			}
			/// <summary>
			/// 将枚举数推进到集合的下一个元素。
			/// </summary>
			public bool MoveNext() {
				// Once the index passes Count it keeps growing, and MoveNext keeps returning false
				// until Reset.
				nIndex++;
				return (nIndex < collection.Count);
			}
			/// <summary>
			/// 获取枚举数当前定位到的集合中的元素。
			/// </summary>
			public UserInfo Current {
				get {
					// Reads the live collection, so adding or removing during enumeration shifts
					// what Current returns.
					return (collection[nIndex]);
				}
			}
			object IEnumerator.Current {
				get {
					return (Current);
				}
			}
		}
		#endregion
	}
}
