using System;
using bririlin.unity.ui;
using data;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>サブフォームのフォームID</summary>
		public const int FORMID_SUBFORM = 5;
		public void AddMenu(int p0, int p1) {
			throw new NotImplementedException("menus and dialogs");
		}
		public static SubForm CreateReinforceAbilityEnd(AbilityData ability) {
			throw new NotImplementedException("menus and dialogs");
		}
		public static TextLayout CreateTextLayout(int p0, int p1, int p2, object p3, int p4, string p5) {
			throw new NotImplementedException("menus and dialogs");
		}
		public bool Diagnosis(HorseData horse) {
			throw new NotImplementedException("menus and dialogs");
		}
		public int[] DrawCommand(Graphics g, string text, int x, int y, int anchor, bool select, int margin, bool enable) {
			throw new NotImplementedException("menus and dialogs");
		}
		public int[] DrawCommand(Graphics g, string text, int x, int y, int width, int anchor, bool select, bool enable) {
			throw new NotImplementedException("menus and dialogs");
		}
		public int[] DrawCommand(TextFormat fmt, Graphics g, string text, int x, int y, int anchor, bool select, bool enable) {
			throw new NotImplementedException("menus and dialogs");
		}
		public void DrawMenu(Graphics g, int p1) {
			throw new NotImplementedException("menus and dialogs");
		}
		public void DrawMenu(Graphics g, int p1, bool p2) {
			throw new NotImplementedException("menus and dialogs");
		}
		public void DrawReinforceAbilityEnd(Graphics g) {
			throw new NotImplementedException("menus and dialogs");
		}
		public int[] DrawSelect(TextFormat p0, Graphics g, string p2, int p3, int y, int p5, bool p6, bool p7) {
			throw new NotImplementedException("menus and dialogs");
		}
		public int[] DrawSelect(TextFormat p0, Graphics g, string empty, int num144, int y, int num29, int p6, bool select, bool flag2) {
			throw new NotImplementedException("menus and dialogs");
		}
		public int[] FrameMenu() {
			throw new NotImplementedException("menus and dialogs");
		}
		public void InitReinforceAbilityEnd() {
			throw new NotImplementedException("menus and dialogs");
		}
		public bool IsMenu() {
			throw new NotImplementedException("menus and dialogs");
		}
		public void ScrollControl(int length, int p1) {
			throw new NotImplementedException("menus and dialogs");
		}
		public void ScrollUpdate(int length, int p1) {
			throw new NotImplementedException("menus and dialogs");
		}
		public void SetEvent(int page) {
			throw new NotImplementedException("menus and dialogs");
		}
		public void SetSoftlabel() {
			throw new NotImplementedException("menus and dialogs");
		}
	}
}
