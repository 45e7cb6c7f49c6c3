/*
 * Controls a speaker icon plate beside the text window. PlateChange hides the plate for an empty
 * name or the Name type. Otherwise it shows the plate and sets the label and the face sprite from
 * the name. NamePlate and IconPlate fetch their UI parts from the object's children in Init, so
 * Init must run before the color or text members are used. A plate can be drawn gray to mark a
 * speaker who is not talking.
 */
using UnityEngine;

public class TextPlate : MonoBehaviour
{
	#region Fields

	[SerializeField] IconPlate iconplate;

	#endregion

	#region Enums

	public enum PointType{ None, Left, Right }
	public enum PlateType{ Name, Icon }

	#endregion

	#region Init

	public void Init()
	{
	}

	void Start()
	{
	}

	/// <summary>
	/// Acts only on a shown plate, so this can hide the plate but never show a hidden one.
	/// </summary>
	public void PlateActive( bool active )
	{
		if( iconplate.IsActive )
			iconplate.IsActive = active;
	}

	public void PlateColor( bool dark )
	{
		if( iconplate.IsActive )
			iconplate.PlateColor( dark );
	}

	#endregion

	#region CharacterPlate

	/// <summary>
	/// An empty or null name hides the plate no matter the type.
	/// </summary>
	public void PlateChange( TextPlate.PlateType tyep, string _name )
	{
		if( string.IsNullOrEmpty( _name ) )
		{
			this.iconplate.IsActive = false;
			return;
		}

		this.iconplate.IsActive = tyep != TextPlate.PlateType.Name;

		// アクティブになっていた場合
		if( this.iconplate.IsActive )
		{
			this.iconplate.PlateColor( false );
			this.iconplate.NameLabel = _name;
			// For name "ゆめ" the sprite name becomes "顔(ゆめ)".
			this.iconplate.SpriteName = PublicMethod.StringBuild( "顔(",_name,")" );
		}
	}


	#endregion

	#region NamePlate

	[System.Serializable]
	public class NamePlate
	{
		/// <summary>
		/// name_plate and name_label are not serialized. They stay null until Init fills them.
		/// </summary>
		[SerializeField] protected GameObject obj = null;

		// プレート
		protected UISprite name_plate;
		// ラベル
		protected UILabel  name_label;

		#region Init

		/// <summary> 初期化 </summary>
		public virtual void Init()
		{
			// プレート
			this.name_plate = this.obj.GetComponent<UISprite>();
			// ラベル
			this.name_label = name_plate.cachedTransform.GetChild(0).GetComponent<UILabel>();
			// アクティブになってたら
			if( this.IsActive )
				this.IsActive = false;
		}

		#endregion

		#region Properties

		/// <summary> アクティブかどうか取得・設定 </summary>
		public bool IsActive{ get{ return this.obj.activeSelf; } set{ this.obj.SetActive( value ); } }

		#endregion

		#region 色変更


		/// <summary> プレートカラー変更 </summary>
		public virtual void PlateColor( bool dark )
		{
			// dark draws gray, otherwise white. The same pair of colors is used for every part.
			NGUIExtention.SetColor( this.name_plate, dark ? Color.gray : Color.white );
			NGUIExtention.SetColor( this.name_label, dark ? Color.gray : Color.white );
		}

		#endregion

		#region 取得・設定

		/// <summary> 名前ラベルを取得・設定 </summary>
		public string NameLabel
		{
			get{ return this.name_label.text; }
			set{ this.name_label.text = value; }
		}

		#endregion
	}

	/// <summary>
	/// Same as NamePlate, except the root object carries the icon sprite. The name plate is the
	/// icon's first child, and the label is the plate's first child.
	/// </summary>
	[System.Serializable]
	public class IconPlate : NamePlate
	{
		// アイコン
		UISprite icon_plate;

		#region Init

		/// <summary> 初期化 </summary>
		public override void Init()
		{
			// アイコン
			this.icon_plate = this.obj.GetComponent<UISprite>();
			// プレート
			this.name_plate = this.icon_plate.cachedTransform.GetChild(0).GetComponent<UISprite>();
			// ラベル
			this.name_label = name_plate.cachedTransform.GetChild(0).GetComponent<UILabel>();
			// アクティブになっていたら
			if( this.IsActive )
				this.IsActive = false;
		}

		#endregion

		#region Properties

		/// <summary> アイコン画像を取得・設定 </summary>
		public string SpriteName
		{
			get{ return icon_plate.spriteName; }
			set{ icon_plate.spriteName = value; }
		}

		/// <summary> プレートカラー変更 </summary>
		public override void PlateColor( bool dark )
		{
			// Tints the icon as well as the plate and label.
			NGUIExtention.SetColor( this.icon_plate, dark ? Color.gray : Color.white );
			NGUIExtention.SetColor( this.name_plate, dark ? Color.gray : Color.white );
			NGUIExtention.SetColor( this.name_label, dark ? Color.gray : Color.white );
		}

		#endregion
	}

	#endregion
}
