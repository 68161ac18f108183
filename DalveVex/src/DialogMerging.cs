/*
 * Shows one incoming sign next to its counterpart and records which of five choices the user
 * makes. The constructor only stores the duplicate flag and the two signs; nothing is drawn until
 * the Load event. On Load, the flag decides which button is disabled and which prompt is shown.
 * Each sign is then rendered into its own 150x150 bitmap, and text boxes show descriptions built
 * by CreateDescreption. Every button handler writes Response and closes the form, so the caller
 * reads Response once ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalveVex
{
	/// <summary>
	/// 単語正規化を行うダイアログ。
	/// </summary>
	public partial class DialogMerging : Form
	{
		// メンバを定義する。
		/// <summary>
		/// ユーザの選択肢を表す列挙型。
		/// </summary>
		public enum Responses {Add, AddAll, Replace, Skip, Abort}
		/// <summary>
		/// Starts as Skip, so a close that runs no button handler still reports Skip to the caller.
		/// </summary>
		public Responses Response = Responses.Skip;
		private bool duplicated_;			// 重複語なら true, 新語なら false
		private Sign destSign_;				// デスティネーションの単語
		private Sign srcSign_;				// ソースの単語
		/// <summary>
		/// The 150x150 size must match the white fills in DialogMerging_Load, or part of an old
		/// image would show through.
		/// </summary>
		private Bitmap destSignImage_ = new Bitmap(150, 150);	// デスティネーションの単語の図
		private Bitmap srcSignImage_ = new Bitmap(150, 150);		// ソースの単語の図

		/// <summary>
		/// 新語追加または重複語についてユーザに問いただすダイアログを構築する。
		/// </summary>
		/// <param name="duplicated">重複語なら true, 新語なら false</param>
		/// <param name="destSign">デスティネーションの単語</param>
		/// <param name="srcSign">ソースの単語</param>
		public DialogMerging(bool duplicated, Sign destSign, Sign srcSign)
		{
			// フォームデザイナでサポートされている
			InitializeComponent();

			// Only stored here; DialogMerging_Load reads these when the form is shown.
			duplicated_ = duplicated;
			destSign_ = destSign;
			srcSign_ = srcSign;
		}

		/// <summary>
		/// ダイアログを表示する。
		/// </summary>
		private void DialogMerging_Load(object sender, EventArgs e)
		{
			// どちらかのボタンを無効にする。
			if (duplicated_)
				buttonAddAll.Enabled = false;
			else
				buttonReplace.Enabled = false;

			// プロンプトを表示する。
			if (duplicated_)
				labelPrompt.Text = Properties.Resources.DuplicateSignFound;
			else
				labelPrompt.Text = Properties.Resources.NewSignFound;
			labelPrompt.Update();

			// デスティネーションの手話単語を描画する領域に白い長方形を描画する。
			Graphics graphics = Graphics.FromImage(destSignImage_);
			// The white fill is the whole picture when destSign_ is null, so a missing destination
			// shows as an empty white box.
			graphics.FillRectangle(Brushes.White, 0, 0, 150, 150);

			// destSign_ がヌルなら手話単語を描画しない。
			if (destSign_ != null)
				destSign_.Draw(graphics);
			graphics.Dispose();

			// ピクチャボックスにビットマップを設定して表示する。
			pictureBoxDest.Image = destSignImage_;

			// ソースの手話単語を描画する領域に白い長方形を描画する。
			graphics = Graphics.FromImage(srcSignImage_);
			graphics.FillRectangle(Brushes.White, 0, 0, 150, 150);
			// Unlike the destination, srcSign_ is drawn without a null test, so the constructor's
			// srcSign must not be null.
			srcSign_.Draw(graphics);
			graphics.Dispose();
			pictureBoxSrc.Image = srcSignImage_;

			// デスティネーションの手話単語の説明を表示する。
			textBoxDescDest.Text = CreateDescreption(destSign_);
			textBoxDescDest.Update();

			// ソースの手話単語の説明を表示する。
			textBoxDescSrc.Text = CreateDescreption(srcSign_);
			textBoxDescSrc.Update();
		}

		/// <summary>
		/// 手話単語のデータから説明テキストを作成する。
		/// </summary>
		/// <param name="sign">手話単語</param>
		/// <returns>説明テキスト</returns>
		private string CreateDescreption(Sign sign)
		{
			// A null sign returns this empty string, leaving the description box blank.
			string desc = "";

			// sign がヌル（空白語）でないなら説明を作成する。
			if (sign != null)
			{
				DBSign dbsign = sign.JJS;
				// まず単語名部分を作成する: 手話文字表記（読み） (#ID)
				desc = dbsign.JjsText;
				// The reading is added only when it differs from Gloss; e.g. JjsText "X", Yomi
				// "a", Gloss "b", SignId 12 gives "X（a） (#12)".
				if (dbsign.Yomi != dbsign.Gloss)
					desc += "（" + dbsign.Yomi + "）";
				desc += " (#" + dbsign.SignId.ToString() + ")";

				// 意味を加える。
				if (dbsign.Meanings != null &&
				    dbsign.Meanings.Count > 0)
				{
					// All meanings share one line, each followed by a space, so ["a","b"] becomes
					// "▷ a b ".
					desc += Environment.NewLine + "▷ ";
					foreach (string meaning in dbsign.Meanings)
					{
						desc += meaning + " ";
					}
				}

				// シンボル数を加える。
				desc += Environment.NewLine + Properties.Resources.NumberOfSymbols + " " + 
					sign.Symbols.Count;

				// 異称を加える。
				if (dbsign.StdGloss != "")
				{
					desc += " (" + Properties.Resources.Alias + " " + dbsign.StdGloss + ")";
				}

				// 手型専用を加える。
				if (dbsign.IsForHandshape)
				{
					desc += Environment.NewLine + Properties.Resources.IsForHandshape;
				}

				// 修正時間を加える。
				if (dbsign.ModificationTime != 0L)
				{
					// A ModificationTime of 0 leaves this line out; any other value is turned into
					// a date by UnixTime.GetDateTime.
					desc += Environment.NewLine + Properties.Resources.Modified + 
						" " + UnixTime.GetDateTime(dbsign.ModificationTime);
				}
				// コメントを加える。
				if (dbsign.Comment != "")
				{
					desc += Environment.NewLine + dbsign.Comment;
				}
			}
			return desc;
		}

		/// <summary>
		/// Addボタン。ユーザの選択をセットしてフォームを閉じる。
		/// </summary>
		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			// Close ends the modal ShowDialog call. AddAll is reachable only for a new sign and
			// Replace only for a duplicate, because Load disables the other one.
			Response = Responses.Add;
			Close();
		}

		/// <summary>
		/// Replaceボタン。ユーザの選択をセットしてフォームを閉じる。
		/// </summary>
		private void ButtonReplace_Click(object sender, EventArgs e)
		{
			Response = Responses.Replace;
			Close();
		}

		/// <summary>
		/// Skipボタン。ユーザの選択をセットしてフォームを閉じる。
		/// </summary>
		private void ButtonSkip_Click(object sender, EventArgs e)
		{
			Response = Responses.Skip;
			Close();
		}

		/// <summary>
		/// Abortボタン。ユーザの選択をセットしてフォームを閉じる。
		/// </summary>
		private void ButtonAbort_Click(object sender, EventArgs e)
		{
			Response = Responses.Abort;
			Close();
		}

		/// <summary>
		/// AddAllボタン。ユーザの選択をセットしてフォームを閉じる。
		/// </summary>
		private void ButtonAddAll_Click(object sender, EventArgs e)
		{
			Response = Responses.AddAll;
			Close();
		}
	}
}
