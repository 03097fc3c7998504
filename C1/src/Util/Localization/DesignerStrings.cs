/*
 * Fills caller-supplied hashtables with Japanese text for designer property and event descriptions
 * and one display value. AddResources passes the current culture's name to AddResourcesForCulture.
 * That method adds entries only when the name starts with "ja", and any other culture leaves all
 * four tables unchanged. Entries go in through Hashtable.Add, so the tables must not already hold
 * these keys: running it twice over the same tables throws ArgumentException at the first repeated
 * key.
 */
using System;
using System.Collections;
using System.Globalization;


namespace C1.Util.Localization
{
	/// <summary>
	/// Holds no state; its two static methods write straight into the tables they are given.
	/// </summary>
	class DesignerStrings
	{
		#region localized strings dictionaries
		/// <summary>
		/// Parameter order matches AddResourcesForCulture: descriptions, categories, values,
		/// messages.
		/// </summary>
		internal static void AddResources(
			Hashtable LocalizedDescriptions,
			Hashtable LocalizedCategories,
			Hashtable LocalizedValues,
			Hashtable LocalizedMessages )
		{
			AddResourcesForCulture(LocalizedDescriptions, 
				LocalizedCategories,
				LocalizedValues,
				LocalizedMessages, 
				CultureInfo.CurrentCulture.Name);
		}

		/// <summary>
		/// Only the descriptions and values tables receive entries in this method.
		/// </summary>
		internal static void AddResourcesForCulture(
			Hashtable LocalizedDescriptions,
			Hashtable LocalizedCategories,
			Hashtable LocalizedValues,
			Hashtable LocalizedMessages,
			string cultureName)
		{
			// This is a prefix test on the culture name: "ja-JP" and "ja" both match, while
			// "en-US" returns with nothing added. A null name throws NullReferenceException here,
			// and the invariant culture, whose Name is empty, adds nothing.
			if (cultureName.StartsWith("ja"))
			{
				// The first block's texts describe grid settings; the R-prefixed block further
				// down does the same for the ruler.
				LocalizedDescriptions.Add("GVisible", "グリッドを表示するかどうかを取得または設定します。");
				LocalizedDescriptions.Add("GSnap", "マウスでの編集時にグリッドに合わせるかどうかを取得または設定します。");
				LocalizedDescriptions.Add("GUnits", "グリッドの単位（mm、inch、もしくは自動）を取得または設定します。");
				LocalizedDescriptions.Add("GColorMajor", "主グリッド線の色を取得または設定します。");
				LocalizedDescriptions.Add("GColorMinor", "副グリッド線の色を取得または設定します。");
				LocalizedDescriptions.Add("GPixelsPerTick", "グリッド目盛間のピクセル数を取得します。");

				// These keys cover members of the designer control itself, such as its report, its
				// selection and conversion between twips and pixels.
				LocalizedDescriptions.Add("Report", "編集するレポートが含まれる C1Report コントロールを取得または設定します。");
				LocalizedDescriptions.Add("SelectedFields", "現在選択されているフィールドを取得または設定します。");
				LocalizedDescriptions.Add("SelectedSection", "現在選択されているセクションを取得または設定します。");
				LocalizedDescriptions.Add("ToPixelsX", "twips をピクセルに変換します。");
				LocalizedDescriptions.Add("ToPixelsY", "twips をピクセルに変換します。");
				LocalizedDescriptions.Add("ToTwipsX", "ピクセルを twips に変換します。");
				LocalizedDescriptions.Add("ToTwipsY", "ピクセルを twips に変換します。");
				LocalizedDescriptions.Add("HitTest", "スクリーン上の所定の位置のコントロールの内容を説明するための HitTestInfo オブジェクトを取得します。");
				LocalizedDescriptions.Add("Grid", "グリッドの表示や動作を制御するための Grid オブジェクトを取得します。");
				LocalizedDescriptions.Add("Ruler", "ルーラーの表示や動作を制御するための Ruler オブジェクトを取得します。");
				LocalizedDescriptions.Add("Cursor", "マウスがコントロール上を移動するときに表示するカーソルを取得または設定します。");
				LocalizedDescriptions.Add("UndoStack", "「元に戻す/やり直し」操作で使用するアンドゥスタックオブジェクトを取得します。");
				LocalizedDescriptions.Add("ClipboardHandler", "クリップボード操作で使用するクリップボードハンドラオブジェクトを取得します。");
				LocalizedDescriptions.Add("CreateFieldInfo", "デザイナによって作成されたフィールドの情報が含まれるオブジェクトを取得または設定します。");

				LocalizedDescriptions.Add("BorderStyleSection", "セクションヘッダの境界線スタイルを取得または設定します。");
				LocalizedDescriptions.Add("ForeColorSection", "セクション名の描画に使用する色を取得または設定します。");
				LocalizedDescriptions.Add("BackColorSection", "セクションヘッダの背景色を取得または設定します。");
				LocalizedDescriptions.Add("ForeColorGroup", "グループ情報の描画に使用する色を取得または設定します。");
				LocalizedDescriptions.Add("BackColorEmpty", "空白領域の背景色を取得または設定します。");
				LocalizedDescriptions.Add("ColorReportEdge", "作業領域の周りに描画する境界線の色を取得または設定します。");
				LocalizedDescriptions.Add("ColorFieldEdge", "レポートフィールドの周りに描画する境界線の色を取得または設定します。");
				LocalizedDescriptions.Add("AutoAdjust", "フィールドを移動した後で、コントロールが自動的にレポートのサイズを変更するかどうかを取得または設定します。");
				LocalizedDescriptions.Add("Locked", "フィールドをデザイナ内でロックするかどうかを取得または設定します。");
				LocalizedDescriptions.Add("AutoScroll", "ユーザーがコントロールの端近くまでドラッグするときに、自動でスクロールするかどうかを取得または設定します。");
				LocalizedDescriptions.Add("AllowInPlaceEditing", "配置されているコントロール上で、ユーザーが直接フィールドテキストを編集できるようにするかどうかを取得または設定します。");

				LocalizedDescriptions.Add("RBorderStyle", "ルーラーの周りに描画する境界線のスタイルを取得または設定します。");
				LocalizedDescriptions.Add("RFont", "ルーラー上の数値の描画に使用するフォントを取得または設定します。");
				LocalizedDescriptions.Add("RBackColor", "ページ範囲内のルーラーの背景色を取得または設定します。");
				LocalizedDescriptions.Add("RBackColorEmpty", "ページの境界線を超えた部分のルーラーの背景色を取得または設定します。");
				LocalizedDescriptions.Add("RHighlight", "選択中のルーラーのハイライトに使用する色を取得または設定します。");
				LocalizedDescriptions.Add("RForeColor", "ルーラー上の数値の描画に使用する色を取得または設定します。");
				LocalizedDescriptions.Add("RVisible", "ルーラーを表示するかどうかを指定します。");
				LocalizedDescriptions.Add("RAllowSelection", "ルーラーを使用してフィールドを選択できるかどうかを指定します。");

				LocalizedDescriptions.Add("ScrollBars", "コントロール上にスクロールバーを表示するかどうかを取得または設定します。");
				LocalizedDescriptions.Add("ScrollPosition", "現在のスクロール位置を取得または設定します。");
				LocalizedDescriptions.Add("ScrollTrack", "ユーザーがスクロールバーのつまみをドラッグすることで、コントロールをスクロールするかどうかを取得または設定します。");
				LocalizedDescriptions.Add("ScrollTips", "ユーザーが垂直方向にスクロールするときツールチップを表示するかどうかを取得または設定します。");
				LocalizedDescriptions.Add("ScrollTipText", "ユーザーが垂直方向にスクロールすることで表示されるツールチップテキストを取得または設定します。");

				// BorderStyle, BorderStyleSection and RBorderStyle are distinct keys, so Add
				// accepts all three without a duplicate-key exception.
				LocalizedDescriptions.Add("BorderStyle", "コントロールを囲む境界線のスタイルを取得または設定します。");

				LocalizedDescriptions.Add("GroupNameFont", "グループ名を表示するために使用するフォントを取得または設定します。");
				LocalizedDescriptions.Add("FieldEditor", "配置されているフィールドエディタへの参照を取得します。");

				// From here the texts describe events: some fire after selection, report or value
				// changes, others before fields are created, moved, resized, deleted or rendered.
				LocalizedDescriptions.Add("SelectionChanged", "ユーザーがフィールドを選択もしくは選択解除したときに発生します。");
				LocalizedDescriptions.Add("ReportChanged", "コントロールに新しいレポートが割り当てられた時に発生します。");
				LocalizedDescriptions.Add("ValuesChanged", "レポートに変更が加えられたとき（フィールドの移動やリサイズ、マウスによるコピーなど）に発生します。");
				LocalizedDescriptions.Add("CreateField", "ユーザーが新規レポートフィールドをデザイン領域へドロップしたときに発生します。");
				LocalizedDescriptions.Add("MoveCopyFields", "ユーザーがマウス操作でフィールドを移動もしくはコピーする前に発生します。");
				LocalizedDescriptions.Add("ResizeFieldSection", "ユーザーがマウス操作でフィールド、セクション、あるいはレポートのサイズを変更する前に発生します。");
				LocalizedDescriptions.Add("DeleteField", "ユーザーが選択されたフィールドを削除する前に発生します。");
				LocalizedDescriptions.Add("RenderField", "デザイナによってフィールドが描画される前に発生します。");
				LocalizedDescriptions.Add("RenderSectionHeader", "デザイナによってセクションヘッダが描画される前に発生します。");

				// This key is a displayed English string, not a member name, so a lookup must
				// match it exactly, including the trailing dots.
				LocalizedValues.Add("About ElteRo...", "ElteRo のバージョン情報...");
			} // ja 
		}

		#endregion localized strings dictionaries
	}
}
