/*
 * A service singleton that connects the billing, friend and lineup subsystems to the base
 * service's lifecycle. The constructor caches their singletons. The init, load/write and
 * new-game/load-game hooks forward to them in a fixed order, which each read method must keep in
 * step with its write method. OnStart runs a blocking start-up sequence: a forced update when a
 * newer version exists, billing refresh with retries, friend registration and refresh, and an
 * optional lineup form. Update watches for form changes and, when billing has a pending consume,
 * runs provisioning on a background thread behind a connection form.
 */
using System;
using java.lang;
using bririlin.common.cfg;
using bririlin.common.util;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.form;
using bririlin.unity.util;
using bririlin.unity.system;
using main;
using system;
using system.billing;
using system.form;
using system.friend;
using system.friend.ui;
using system.lineup;
using form;
using data;

namespace system
{
	public class BririlinService : BririlinBase
	{
		/// <summary>
		/// Flag bits 16 to 20, kept above the lower bits.
		/// </summary>
		public const int FLAG_BILLING_LIST_ERR = 1 << 16;
		public const int FLAG_BILLING_IN = 1 << 17;
		public const int FLAG_BILLING_OUT = 1 << 18;
		public const int FLAG_BILLING_NOTES = 1 << 19;
		public const int FLAG_BILLING_CONFIRM = 1 << 20;
		private static AppData apdat_;
		private static MyBilling billing_;
		private static MyFriend friend_;
		private static MyLineup lineup_;
		private JThread provideThread_;
		/// <summary>
		/// Turned off for the rest of the session once a provisioning run fails or still leaves a
		/// consume pending; lastFormId_ starts at -1 so the first form counts as a change.
		/// </summary>
		private bool autoProvision_ = true;
		private int lastFormId_ = -1;

		private BririlinService()
		{
			apdat_ = AppData.GetInstance();
			billing_ = MyBilling.GetInstance();
			friend_ = MyFriend.GetInstance();
			lineup_ = MyLineup.GetInstance();
		}

		public static BririlinService GetInstance()
		{
			if (BririlinBase.instance_ == null) {
				BririlinBase.instance_ = new BririlinService();
			}
			return (BririlinService)BririlinBase.instance_;
		}

		protected override void OnInit()
		{
			billing_.Init();
			friend_.Init();
			lineup_.Init();
		}

		public override void OnStart()
		{
			FormManager fmgr = FormManager.GetInstance();
			// When the installed version is behind, a dialog is shown and this thread polls every
			// 10 ms until it closes; it then opens the store page for this package, removes all
			// forms and skips the rest of start-up.
			if (this.appliVersion_ < this.GetLatestVersion()) {
				SubForm form = SubForm.MakeDialog(BririlinText.LT("ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを行います"));
				fmgr.Push(form);
				while (form.CheckUsable()) {
					try {
						JThread.Sleep(10);
					}
					catch (Exception exception) {
					}
				}
				string packageName = IApplication.GetCurrentApp().GetPackageName();
				Canvas.OpenBrowser("market://details?id=" + packageName);
				fmgr.RemoveAllForms();
				return;
			}
			int j;
			// Up to three tries with a 1 s pause after each failure; after three failures start-up
			// goes on without fresh billing data.
			for (j = 0; j < 3; j++) {
				try {
					billing_.UpdateBillingItems(false);
					billing_.UpdateApplyTask(false);
				}
				catch (Exception exception2) {
					JThread.Sleep(1000);
					continue;
				}
				break;
			}
			// A user with an id but no registered friend entry sees the friend form first, then
			// random friends are fetched.
			if (this.CheckUserId() && !friend_.CheckRegistFriend()) {
				FriendForm form2 = new FriendForm(0);
				fmgr.Push(form2);
				while (form2.CheckUsable()) {
					try {
						JThread.Sleep(10);
					}
					catch (Exception exception) {
					}
				}
				friend_.UpdateRandomFriend();
			}
			// A registered user is re-registered with the saved name and id and the list is
			// refreshed; errors are only logged.
			if (friend_.CheckRegistFriend()) {
				try {
					friend_.CgiRegistFriend(SecureString.ToString(friend_.friSave_.strs[0]), friend_.friSave_.ints[1].Get());
					friend_.RefreshFriendList();
				}
				catch (Exception exception3) {
					if (Config.PRINT) {
						Log.Info(exception3);
					}
				}
				if (friend_.friendList_.Size() < friend_.FRIEND_MAX) {
					friend_.UpdateRandomFriend();
				}
			}
			BillingItem item = billing_.GetItem(0);
			// The lineup starts only when billing item 0 is in state 0 and this is not the first
			// start.
			if (item.GetState() == 0 && startCount_ > 1) {
				lineup_.Start();
			}
			MyLineup mLineup = MyLineup.GetInstance();
			if (mLineup.CheckShowableLineup()) {
				LineupForm form3 = new LineupForm(0);
				fmgr.Push(form3);
				while (form3.CheckUsable()) {
					try {
						JThread.Sleep(10);
					}
					catch (Exception exception) {
					}
				}
				try {
					// A short extra pause after the lineup form closes, before start-up returns.
					JThread.Sleep(500);
				}
				catch (Exception exception) {
				}
			}
		}

		protected override void Connected(string cgi, byte[] send, bool split)
		{
			base.Connected(cgi, send, split);
			// After a logged-in connection, market purchases are registered; any failure is
			// ignored so the connection result stands.
			if (login_) {
				try {
					BillingManager b = BillingManager.GetInstance();
					b.ConnectRegistMarketPurchase();
				}
				catch (Exception exception) {
				}
			}
		}

		public override void Update()
		{
			base.Update();
			if (!start_) {
				return;
			}
			FormManager fmgr = FormManager.GetInstance();
			FormBase form = fmgr.GetForm(0);
			// A check runs at most once per change of the top form: no thread may be running, the
			// form must differ from last pass and form id 0 is skipped.
			if (autoProvision_ && provideThread_ == null && form.GetId() != lastFormId_ && form.GetId() != 0) {
				if (billing_.CheckNextConsume()) {
					// The thread registers and updates apply tasks. Its finally block closes the
					// connection form and clears provideThread_, so the next form change can start
					// another run.
					provideThread_ = new JThread(() => {
						try {
							BillingManager billingManager = BillingManager.GetInstance();
							billingManager.RegistApplyTask(true);
							billingManager.UpdateApplyTask(true);
							if (billingManager.CheckNextConsume()) {
								autoProvision_ = false;
							}
							return;
						}
						catch (Exception e) {
							if (Config.PRINT) {
								Log.Info(e);
							}
							autoProvision_ = false;
							return;
						}
						finally {
							ConnectForm.close_ = true;
							provideThread_ = null;
						}
					});
					provideThread_.Start();
					// A 20 ms grace period: if the thread has already finished, no connection form
					// is pushed.
					try {
						JThread.Sleep(20);
					}
					catch (Exception exception) {
					}
					if (provideThread_ != null) {
						fmgr.Push(new ConnectForm());
					}
				}
				else {
					billing_.UpdateApplyTask(true);
				}
			}
			// Recorded on every pass after start, so the check above fires on the next change
			// only.
			lastFormId_ = form.GetId();
		}

		public override void Finish()
		{
			if (billing_ != null) {
				billing_.Finish();
			}
			base.Finish();
		}

		/// <summary>
		/// Read order must match OnWrite: billing, friend, lineup.
		/// </summary>
		protected override void OnLoad(java.io.InputStream stream)
		{
			billing_.Load(StreamUtil.Read(stream, true));
			friend_.Load(StreamUtil.Read(stream, true));
			lineup_.Load(StreamUtil.Read(stream, true));
		}

		protected override void OnWrite(java.io.OutputStream os)
		{
			StreamUtil.Write(os, billing_.Write(), true);
			StreamUtil.Write(os, friend_.Write(), true);
			StreamUtil.Write(os, lineup_.Write(), true);
		}

		/// <summary>
		/// Only billing and friend take part in per-game data; lineup state is system-wide.
		/// </summary>
		protected override void OnNewGame(bool take)
		{
			billing_.NewGame(take);
			friend_.NewGame(take);
		}

		protected override void OnLoadGame(java.io.InputStream stream)
		{
			billing_.LoadGame(StreamUtil.Read(stream, true));
			friend_.LoadGame(StreamUtil.Read(stream, true));
		}

		protected override void OnWriteGame(java.io.OutputStream os)
		{
			StreamUtil.Write(os, billing_.WriteGame(), true);
			StreamUtil.Write(os, friend_.WriteGame(), true);
		}

		public override void Save()
		{
			apdat_.SaveSystem();
		}

		public override void SaveAll()
		{
			// Without a loaded game, only system data is saved.
			if (apdat_.save_ != null) {
				apdat_.SaveGame(true);
				apdat_.SaveGame(false);
			}
			apdat_.SaveSystem();
		}
	}
}
