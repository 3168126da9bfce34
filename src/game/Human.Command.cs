using System;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.math;
using bririlin.unity.util;
using main;
using data;
using game.farm;
using game.race;

namespace game
{
	public partial class Human
	{
		/// <summary>
		/// (x, y)へ向かう1フレーム分の移動量を vx_, vy_ に入れます(speed 0 以下は普段の速さ).
		/// 着いたら位置をそこに合わせて true.
		/// </summary>
		public bool Move(int x, int y, float speed) {
			if (speed <= 0) {
				speed = GetMoveSpeed();
			}
			float dx = x - x_;
			float dy = y - y_;
			float len = FastMath.Sqrt(dx * dx + dy * dy);
			if (len <= speed) {
				x_ = x;
				y_ = y;
				vx_ = 0;
				vy_ = 0;
				return true;
			}
			vx_ = dx * speed / len;
			vy_ = dy * speed / len;
			return false;
		}
		/// <summary>
		/// コーナー情報を取得(入口は手前の直線のライン inLine(0: コーナーの内側, 100: 外側)を走って来た場合).
		/// </summary>
		public static CornerInfo GetCornerInfo(int cornerSection, float x, float y, float inLine, float clipLine, float outLine, CornerInfo info, int cornerCount, float maxRadius) {
			RaceTrack track = apdat_.raceTrack_;
			RaceTrack.StraightNode nodeIn = (RaceTrack.StraightNode) track.course_[(cornerSection - 1 + track.course_.Length) % track.course_.Length];
			Vector3D[] side = nodeIn.inside_;
			float line = nodeIn.width_ * AppData.Clamp(inLine, 0f, 100f) / 100;
			if (((RaceTrack.CornerNode) track.course_[cornerSection]).CheckReverse()) {
				side = nodeIn.outside_;
				line = -line;
			}
			// 直線の始まりから走って来る
			float inX = side[0].GetX() + nodeIn.normal_.GetX() * line;
			float inY = side[0].GetZ() + nodeIn.normal_.GetZ() * line;
			return GetCornerInfo(cornerSection, x, y, inX, inY, nodeIn.vector_.GetX(), nodeIn.vector_.GetZ(), clipLine, outLine, info, cornerCount, maxRadius);
		}

		/// <summary>
		/// スクリプトを足します. スクリプトの実行中は実行中のコマンドのすぐ後ろへ、足した順に入れます.
		/// </summary>
		private void AddScript(int[] cmd) {
			if (insertScriptIndex_ == -1) {
				script_.AddElement(cmd);
			}
			else {
				script_.InsertElementAt(cmd, insertScriptIndex_);
				insertScriptIndex_++;
			}
		}

		/// <summary>訪問していた施設を離れる(施設の列を詰めさせる)</summary>
		public void AddCommandClearVisit() {
			AddScript(new int[] {SCR_CLEAR_VISIT});
		}
		/// <summary>草を食べる {id, 経過, 食べる動きの段階(0: まだ, 1-4, -1: 終わり)}</summary>
		public void AddCommandEat() {
			AddScript(new int[] {SCR_EAT, 0, 0});
		}
		/// <summary>ゲートから入場する</summary>
		public void AddCommandEnterEvent() {
			AddScript(new int[] {SCR_ENTER_EVENT});
		}
		/// <summary>バスから客を降ろす {id, 次の人までの待ち}</summary>
		public void AddCommandGetOff() {
			AddScript(new int[] {SCR_GETOFF, 0});
		}
		/// <summary>まっすぐ移動(普段の速さ) {id, x, y, 速さ}</summary>
		public void AddCommandMove(int x, int y) {
			AddCommandMove(x, y, 0);
		}
		/// <summary>まっすぐ移動(rapid 0: 普段の速さ)</summary>
		public void AddCommandMove(int x, int y, int rapid) {
			AddScript(new int[] {SCR_MOVE, x, y, rapid});
		}
		/// <summary>バスの移動 {id, x, y, 速さ, 0: 止まりながら着く 1: 動き出す, 経過}</summary>
		public void AddCommandMoveBus(int x, int y, int rapid, int keepMode) {
			AddScript(new int[] {SCR_MOVE_BUS, x, y, rapid, keepMode, 0});
		}
		/// <summary>まっすぐ移動(小数の速さ) {id, x, y, 速さ×100, 1}</summary>
		public void AddCommandMoveFloat(int x, int y, float rapid) {
			AddScript(new int[] {SCR_MOVE, x, y, (int) (rapid * 100), 1});
		}
		/// <summary>道を探して移動 {id, x, y, 速さ, ずらし}</summary>
		public void AddCommandMoveRoute(int[] pos) {
			AddScript(new int[] {SCR_MOVE_ROUTE, pos[0], pos[1], 0, 0});
		}
		/// <summary>マップの縦横に沿って移動(曲がる側は向きしだい) {id, x, y, 速さ, 曲がる側(-1: 向きしだい, 1, 0)}</summary>
		public void AddCommandMoveStep(int x, int y) {
			AddCommandMoveStep(x, y, 0);
		}
		public void AddCommandMoveStep(int x, int y, int rapid) {
			AddScript(new int[] {SCR_MOVE_STEP, x, y, rapid, -1});
		}
		public void AddCommandMoveStep(int x, int y, int rapid, bool side) {
			AddScript(new int[] {SCR_MOVE_STEP, x, y, rapid, side ? 1 : 0});
		}
		/// <summary>相方を待つ {id, 経過, 相方も待っている間の経過}</summary>
		public void AddCommandPartnerWait() {
			AddScript(new int[] {SCR_PARTNER_WAIT, 0, 0});
		}
		/// <summary>写真を撮る {id, 経過, 0, 特別な時の延長}</summary>
		public void AddCommandPhoto() {
			AddScript(new int[] {SCR_PHOTO, 0, 0, 0});
		}
		/// <summary>施設の列に並ぶ {id, 待てる回数(-1: いつまでも), 次に進むまでの待ち}</summary>
		public void AddCommandQueue(int towardWait) {
			AddScript(new int[] {SCR_QUEUE, towardWait, 0});
		}
		/// <summary>消える</summary>
		public void AddCommandRemove() {
			AddScript(new int[] {SCR_REMOVE});
		}
		/// <summary>家に帰る</summary>
		public void AddCommandReturn() {
			AddScript(new int[] {SCR_RETURN});
		}
		/// <summary>騎手を降ろす {id, 経過}</summary>
		public void AddCommandRideOff() {
			AddScript(new int[] {SCR_RIDE_OFF, 0});
		}
		/// <summary>騎手を乗せる {id, 経過}</summary>
		public void AddCommandRideOn() {
			AddScript(new int[] {SCR_RIDE_ON, 0});
		}
		/// <summary>向きを変える {id, 向き}</summary>
		public void AddCommandRotate(int dir) {
			AddScript(new int[] {SCR_ROTATE, dir});
		}
		/// <summary>状態を変える {id, 状態, 1: ChangeState で変える}</summary>
		public void AddCommandState(int state) {
			AddScript(new int[] {SCR_STATE, state, 1});
		}
		/// <summary>待つ {id, フレーム数, 1: 待つ間は動きを止める}</summary>
		public void AddCommandWait(int wait) {
			AddScript(new int[] {SCR_WAIT, wait, 0});
		}

		/// <summary>
		/// 状態を変えます. 動きのフレームと訪問の経過は最初から.
		/// </summary>
		public void ChangeState(int state) {
			state_ = state;
			frame_ = 0;
			visitFrame_ = 0;
			visitCourseFrame_ = 0;
		}
		/// <summary>
		/// フラグ(FLAG_*)のいずれかのビットが立っているか.
		/// </summary>
		public bool Check(int bit) {
			return BitUtil.Check(flag_, bit);
		}
		/// <summary>
		/// スクリプトを全て消します(実行中なら、この後に足すコマンドは先頭から).
		/// </summary>
		public void ClearScript() {
			script_.RemoveAllElements();
			if (insertScriptIndex_ != -1) {
				insertScriptIndex_ = 0;
			}
		}
		/// <summary>
		/// 体の高さ(足元から頭の上まで). 馬は HORSE_HEIGHT、人は歩きの体(resBody_ seb 9 + 向き)の頭の高さ.
		/// </summary>
		public int GetBodyHeight() {
			if (type_ == TYPE_HORSE) {
				return HORSE_HEIGHT;
			}
			return apdat_.bodyHeadHeight_[9 + dir_];
		}
		/// <summary>
		/// キャラクター(馬とバスには無いのでnull).
		/// </summary>
		public Character GetCharacter() {
			if (type_ == TYPE_HORSE || type_ == TYPE_BUS) {
				return null;
			}
			return apdat_.characters_[characterIndex_];
		}
		/// <summary>
		/// 実行中のコマンド(無ければnull).
		/// </summary>
		public int[] GetFirstScript() {
			if (script_.Size() == 0) {
				return null;
			}
			return (int[]) script_.FirstElement();
		}
		/// <summary>
		/// 実行中のコマンドのID(無ければ-1).
		/// </summary>
		public int GetFirstScriptId() {
			int[] cmd = GetFirstScript();
			if (cmd == null) {
				return -1;
			}
			return cmd[0];
		}
		/// <summary>
		/// 地面の高さ.
		/// </summary>
		public int GetHeight() {
			return (int) GetAltitude();
		}
		/// <summary>
		/// 普段の歩く速さ.
		/// </summary>
		public float GetMoveSpeed() {
			return DEFAULT_SPEED;
		}
		/// <summary>
		/// (x, y) の走っているライン {内側の線からの距離, 直線の幅に対する割合(0: 内側, 100: 外側)}.
		/// </summary>
		public float[] GetMovingLine(int thisSection, float x, float y) {
			RaceTrack.StraightNode node = GetStraightNode(thisSection, x, y);
			Vector3D cross = BririlinMath.GetCrossLine(node.inside_[0].GetX(), node.inside_[0].GetZ(), node.inside_[1].GetX(), node.inside_[1].GetZ(), x, y, x + node.normal_.GetX(), y + node.normal_.GetZ());
			getMovingLine_tmp[0] = BririlinMath.DotProduct(node.normal_.GetX(), node.normal_.GetZ(), x - cross.GetX(), y - cross.GetZ());
			getMovingLine_tmp[1] = getMovingLine_tmp[0] * 100 / node.width_;
			return getMovingLine_tmp;
		}
		/// <summary>
		/// (x, y) のある直線. 区間の近くから順に、内側と外側の線に囲まれた中にあるものを探します.
		/// 見つからなければ区間の直線(コーナーなら切り替え線 clipVec_ の手前か先の直線).
		/// </summary>
		public static RaceTrack.StraightNode GetStraightNode(int thisSection, float x, float y) {
			RaceTrack.CourseNode[] course = apdat_.raceTrack_.course_;
			int section = thisSection;
			if (course[section].GetTypeA() == RaceTrack.CourseNode.TYPE_CORNER) {
				RaceTrack.CornerNode corner = (RaceTrack.CornerNode) course[section];
				bool before = BririlinMath.DotProduct(corner.clipVec_.GetX(), corner.clipVec_.GetZ(), x - corner.innerPoint_.GetX(), y - corner.innerPoint_.GetZ()) < 0;
				section = (section + (before ? -1 : 1) + course.Length) % course.Length;
			}
			// 0, +1, -1, +2, -2, ... 本先の直線
			for (int k = 0; k < course.Length / 2; k++) {
				int step = (k + 1) / 2 * ((k % 2 == 1) ? 1 : -1);
				RaceTrack.StraightNode node = (RaceTrack.StraightNode) course[(section + step * 2 + course.Length * 2) % course.Length];
				Vector3D[] quad = {node.inside_[0], node.inside_[1], node.outside_[1], node.outside_[0]};
				if (BririlinMath.IsContainPoint(quad, (int) x, (int) y)) {
					return node;
				}
			}
			return (RaceTrack.StraightNode) course[section];
		}
		/// <summary>
		/// コーナーを回るルートを今の位置と向きから作り直します:
		/// 入口(円に接する所)までまっすぐ、円に沿って出口まで回り、出口で次の区間へ.
		/// </summary>
		public void RemakeRouteInCorner() {
			route_.RemoveAllElements();
			AddCornerRoute();
		}

		private void AddCornerRoute() {
			RaceTrack track = apdat_.raceTrack_;
			int section = GetThisSection();
			RaceTrack.StraightNode nodeIn = (RaceTrack.StraightNode) track.course_[(section - 1 + track.course_.Length) % track.course_.Length];
			RaceTrack.StraightNode nodeOut = (RaceTrack.StraightNode) track.course_[targetSection_];
			float vx = (float) nvx_;
			float vy = (float) nvy_;
			if (vx == 0 && vy == 0) {
				vx = nodeIn.vector_.GetX();
				vy = nodeIn.vector_.GetZ();
			}
			float line = GetCornerLine(section);
			// 今のラインのまま回り、内側へ CLIPLINE_OFFSET だけ切り込む
			CornerInfo info = GetCornerInfo(section, x_, y_, x_ - vx * nodeIn.length_, y_ - vy * nodeIn.length_, vx, vy, line - CLIPLINE_OFFSET, AppData.ClampMin(line, 20f), null, 1, float.MaxValue);
			RaceRouteNode exit = new RaceRouteNode();
			exit.flag_ = RaceRouteNode.FLAG_SECTION;
			exit.vec_[0] = nodeOut.vector_.GetX();
			exit.vec_[1] = nodeOut.vector_.GetZ();
			if (info.ng_) {
				// 曲がらなくていい: ラインを保って出口の線まで
				exit.flag_ |= RaceRouteNode.FLAG_MOVE | RaceRouteNode.FLAG_LINEMOVE;
				exit.line_ = float.NaN;
				RaceTrack.CornerNode corner = (RaceTrack.CornerNode) track.course_[section];
				exit.pos_[0] = corner.innerPoint_.GetX();
				exit.pos_[1] = corner.innerPoint_.GetZ();
				route_.AddElement(exit);
				return;
			}
			float radius = info.circle_[2];
			float speed = CalcSpeed(radius, GetSteering());
			if (BririlinMath.DotProduct(vx, vy, info.enter_[0] - x_, info.enter_[1] - y_) > 1) {
				RaceRouteNode enter = new RaceRouteNode();
				enter.flag_ = RaceRouteNode.FLAG_MOVE | RaceRouteNode.FLAG_SPEED;
				enter.speed_ = speed;
				enter.pos_[0] = info.enter_[0];
				enter.pos_[1] = info.enter_[1];
				enter.vec_[0] = vx;
				enter.vec_[1] = vy;
				route_.AddElement(enter);
			}
			else {
				// 入口を過ぎていれば今の距離で回る
				radius = FastMath.Sqrt((x_ - info.circle_[0]) * (x_ - info.circle_[0]) + (y_ - info.circle_[1]) * (y_ - info.circle_[1]));
			}
			exit.flag_ |= RaceRouteNode.FLAG_MOVE | RaceRouteNode.FLAG_CIRCLE | RaceRouteNode.FLAG_SPEED;
			exit.speed_ = speed;
			exit.circleCenter_ = new float[] {info.circle_[0], info.circle_[1]};
			exit.circleRadius_ = radius;
			// 画面で時計回り(右へ曲がる)なら 1
			exit.circleDirect_ = (vx * nodeOut.vector_.GetZ() - vy * nodeOut.vector_.GetX() > 0) ? 1 : -1;
			exit.pos_[0] = info.exit_[0];
			exit.pos_[1] = info.exit_[1];
			route_.AddElement(exit);
		}

		/// <summary>
		/// コーナーの内側から数えた今のライン(0-100).
		/// </summary>
		private float GetCornerLine(int cornerSection) {
			float line = AppData.Clamp(movingLine_, 0f, 100f);
			if (((RaceTrack.CornerNode) apdat_.raceTrack_.course_[cornerSection]).CheckReverse()) {
				line = 100 - line;
			}
			return line;
		}
		/// <summary>
		/// フキダシ(resCom_ seb30 のコマ id)を time フレームの間出します.
		/// </summary>
		public void SetFukidashi(int id, int time) {
			SetFukidashi(id, time, 0);
		}
		/// <summary>
		/// フキダシを delay フレーム後から time フレームの間出します(出ているものより優先度が低ければ出さない).
		/// </summary>
		public void SetFukidashi(int id, int time, int delay) {
			if (!apdat_.CheckFukidashiPriority(id, fukidashiNo_)) {
				return;
			}
			fukidashiNo_ = id;
			fukidashiTimeMax_ = time;
			fukidashiTime_ = 0;
			fukidashiDelay_ = delay;
		}
		/// <summary>
		/// 向かう区間を決めてルートを足します(通過中のノードは残す).
		/// コーナーへ向かう直線: ラインを保ち、コーナーの入口の少し手前で次の区間へ. 直線へ向かう: コーナーを回るルート.
		/// </summary>
		public void SetTargetSection(int section) {
			RaceTrack track = apdat_.raceTrack_;
			targetSection_ = section;
			if (track.course_[section].GetTypeA() != RaceTrack.CourseNode.TYPE_CORNER) {
				AddCornerRoute();
				return;
			}
			RaceTrack.CornerNode corner = (RaceTrack.CornerNode) track.course_[section];
			RaceTrack.StraightNode straight = (RaceTrack.StraightNode) track.course_[(section - 1 + track.course_.Length) % track.course_.Length];
			RaceRouteNode node = new RaceRouteNode();
			node.flag_ = RaceRouteNode.FLAG_MOVE | RaceRouteNode.FLAG_LINEMOVE | RaceRouteNode.FLAG_SECTION;
			node.line_ = float.NaN;
			node.vec_[0] = straight.vector_.GetX();
			node.vec_[1] = straight.vector_.GetZ();
			Vector3D point = corner.CheckReverse() ? corner.outerPoint_ : corner.innerPoint_;
			node.pos_[0] = point.GetX();
			node.pos_[1] = point.GetZ();
			float line = GetCornerLine(section);
			CornerInfo info = GetCornerInfo(section, float.NaN, float.NaN, line, line - CLIPLINE_OFFSET, AppData.ClampMin(line, 20f), null, 1, float.NaN);
			if (!info.ng_) {
				// 入口の手前で速さを落とし始める
				node.flag_ |= RaceRouteNode.FLAG_SPEED;
				node.speed_ = CalcSpeed(info.circle_[2], GetSteering());
				node.pos_[0] = info.enter_[0] - node.vec_[0] * 30;
				node.pos_[1] = info.enter_[1] - node.vec_[1] * 30;
			}
			route_.AddElement(node);
		}

		/// <summary>
		/// Zソートに入れる描画情報を paintInfo_ に作ります(camX, camY: マップ上から画面の位置へのずらし).
		/// 1行 = {種類, ID, 奥行き, seb, コマ, x, y, フラグ, 引数}、[0] が本体(当たりの範囲と選択に使う).
		/// 人: 歩き(resBody_ seb 9 + 向き). 馬: 歩き(resHorse_ seb 3、仔馬 18、騎手が乗れば 2、草を食べる間 5)と影(seb 0)、
		/// 乗っている騎手は騎乗の体(resBody_ seb 2、AppData.DrawHorse と同じ位置). バス: 自分のリソースの seb 18(コマ = 向き).
		/// </summary>
		public void UpdatePaintInfo(int camX, int camY) {
			paintCalcOffsetX_ = camX;
			paintCalcOffsetY_ = camY;
			paintNum_ = 0;
			int x = drawX_ + camX;
			int y = drawY_ - h_ - GetHeight() + camY;
			int depth = drawY_ * 100;
			if (type_ == TYPE_HORSE) {
				int id = apdat_.horseData_.IndexOf(horse_);
				int seb = 3;
				if (horse_.foal_) {
					seb = 18;
				}
				else if (jockey_ != -1) {
					seb = 2;
				}
				int frame = apdat_.GetHorseFrame(seb, frame_, dir_);
				int shadow = apdat_.GetHorseFrame(0, frame_, dir_);
				//レース中は走りのコマ(足跡と合わせる)
				if (CheckRace() && script_.Size() == 0) {
					frame = dir_ * AppData.HORSE_PARAMS[seb][1] + runFrame_ % AppData.HORSE_PARAMS[seb][1];
					shadow = dir_ * AppData.HORSE_PARAMS[0][1] + runFrame_ % AppData.HORSE_PARAMS[0][1];
				}
				int[] cmd = GetFirstScript();
				if (cmd != null && cmd[0] == SCR_EAT && cmd[2] > 0) {
					seb = 5;
					frame = dir_ * AppData.HORSE_PARAMS[seb][1] + (cmd[2] - 1) % AppData.HORSE_PARAMS[seb][1];
				}
				SetPaintInfo(11, id, depth, seb, frame, x, y);
				SetPaintInfo(11, id, depth - 1, 0, shadow, x, y);
				if (jockey_ != -1) {
					SetPaintInfo(1, jockey_, depth + 1, 2, apdat_.GetBodyFrame(2, frame_), x, y - apdat_.bodyHeadHeight_[2]);
				}
			}
			else if (type_ == TYPE_BUS) {
				SetPaintInfo(2, -1, depth, 18, dir_, x, y);
			}
			else {
				int seb = 9 + dir_;
				SetPaintInfo(1, characterIndex_, depth, seb, apdat_.GetBodyFrame(seb, frame_), x, y);
			}
		}

		private void SetPaintInfo(int type, int id, int depth, int seb, int frame, int x, int y) {
			int[] info = paintInfo_[paintNum_];
			info[0] = type;
			info[1] = id;
			info[2] = depth;
			info[3] = seb;
			info[4] = frame;
			info[5] = x;
			info[6] = y;
			info[7] = 0;
			info[8] = -1;
			paintNum_++;
		}

		/// <summary>
		/// 画面に出ているか(隠れている・消えた・騎乗中の人、家の中の人は出ない).
		/// </summary>
		public bool Visible() {
			if (state_ == STATE_HIDE || state_ == STATE_ERASE || state_ == STATE_REMOVED || state_ == STATE_RIDE) {
				return false;
			}
			if (type_ != TYPE_HORSE && (state_ == STATE_HOME || state_ == STATE_SLEEP)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 続きから動けるように書き出します. 建物は stockFarm_.buildings_ の、馬は horseData_ の番号(-1: なし).
		/// </summary>
		public void Serialize(java.io.OutputStream os) {
			StreamUtil.WriteInt(os, id_);
			StreamUtil.WriteInt(os, characterIndex_);
			StreamUtil.WriteByte(os, type_);
			StreamUtil.WriteFloat(os, x_);
			StreamUtil.WriteFloat(os, y_);
			StreamUtil.WriteInt(os, h_);
			StreamUtil.WriteByte(os, dir_);
			StreamUtil.WriteByte(os, state_);
			StreamUtil.WriteInt(os, flag_);
			StreamUtil.WriteInt(os, jockey_);
			StreamUtil.WriteInt(os, reservePartner_);
			StreamUtil.WriteInt(os, GetBuildingIndex(reserveFacility_));
			StreamUtil.WriteInt(os, (horse_ == null) ? -1 : apdat_.horseData_.IndexOf(horse_));
			StreamUtil.WriteInt(os, GetBuildingIndex(visit_));
			StreamUtil.WriteInt(os, visitSide_);
			StreamUtil.WriteInt(os, visitFrame_);
			StreamUtil.WriteInt(os, visitCourseFrame_);
			StreamUtil.WriteInt(os, GetBuildingIndex(house_));
			StreamUtil.WriteInt(os, houseRoom_);
			StreamUtil.WriteInt(os, GetBuildingIndex(towardBuilding_));
			StreamUtil.WriteInt(os, towardAim_);
			StreamUtil.WriteInt(os, towardSide_);
			StreamUtil.WriteInt(os, towardNode_);
			StreamUtil.WriteInt(os, towardWait_);
			StreamUtil.WriteInt(os, towardQueueSide_);
			StreamUtil.WriteInt(os, towardQueueIndex_);
			StreamUtil.WriteInt(os, towardState_);
			StreamUtil.WriteInt(os, towardFacilityCount_);
			StreamUtil.WriteInt(os, exitPoint_);
			StreamUtil.WriteInt(os, satisfaction_);
			StreamUtil.WriteBoolean(os, special_);
			StreamUtil.WriteInt(os, stamina_);
			StreamUtil.WriteInt(os, powerHealDecimal_);
			StreamUtil.WriteInt(os, actionWaitFrame_);
			StreamUtil.WriteInt(os, campCount_);
			StreamUtil.WriteInt(os, script_.Size());
			for (int i = 0; i < script_.Size(); i++) {
				int[] cmd = (int[]) script_.ElementAt(i);
				StreamUtil.WriteByte(os, cmd.Length);
				for (int j = 0; j < cmd.Length; j++) {
					StreamUtil.WriteInt(os, cmd[j]);
				}
			}
			if (type_ == TYPE_CUSTOMER) {
				StreamUtil.WriteShort(os, visitedChipCount_.Length);
				for (int i = 0; i < visitedChipCount_.Length; i++) {
					StreamUtil.WriteInt(os, visitedChipCount_[i]);
				}
			}
			if (type_ == TYPE_BUS) {
				StreamUtil.WriteShort(os, passengers_.Size());
				for (int i = 0; i < passengers_.Size(); i++) {
					StreamUtil.WriteInt(os, ((java.lang.JInteger) passengers_.ElementAt(i)).IntValue());
				}
			}
		}

		private static int GetBuildingIndex(Building b) {
			if (b == null) {
				return -1;
			}
			return apdat_.stockFarm_.buildings_.IndexOf(b);
		}

		/// <summary>
		/// Serialize で書いたものを読みます. 建物と馬は DeserializeFinal で番号から戻します.
		/// </summary>
		public void Deserialize(java.io.InputStream stream) {
			id_ = StreamUtil.ReadInt(stream);
			characterIndex_ = StreamUtil.ReadInt(stream);
			type_ = StreamUtil.ReadByte(stream);
			x_ = StreamUtil.ReadFloat(stream);
			y_ = StreamUtil.ReadFloat(stream);
			h_ = StreamUtil.ReadInt(stream);
			dir_ = StreamUtil.ReadByte(stream);
			state_ = StreamUtil.ReadByte(stream);
			flag_ = StreamUtil.ReadInt(stream);
			jockey_ = StreamUtil.ReadInt(stream);
			reservePartner_ = StreamUtil.ReadInt(stream);
			deserializeReserveFacility_ = StreamUtil.ReadInt(stream);
			deserializeHorse_ = StreamUtil.ReadInt(stream);
			deserializeVisit_ = StreamUtil.ReadInt(stream);
			visitSide_ = StreamUtil.ReadInt(stream);
			visitFrame_ = StreamUtil.ReadInt(stream);
			visitCourseFrame_ = StreamUtil.ReadInt(stream);
			deserializeHouse_ = StreamUtil.ReadInt(stream);
			houseRoom_ = StreamUtil.ReadInt(stream);
			deserializeToward_ = StreamUtil.ReadInt(stream);
			towardAim_ = StreamUtil.ReadInt(stream);
			towardSide_ = StreamUtil.ReadInt(stream);
			towardNode_ = StreamUtil.ReadInt(stream);
			towardWait_ = StreamUtil.ReadInt(stream);
			towardQueueSide_ = StreamUtil.ReadInt(stream);
			towardQueueIndex_ = StreamUtil.ReadInt(stream);
			towardState_ = StreamUtil.ReadInt(stream);
			towardFacilityCount_ = StreamUtil.ReadInt(stream);
			exitPoint_ = StreamUtil.ReadInt(stream);
			satisfaction_ = StreamUtil.ReadInt(stream);
			special_ = StreamUtil.ReadBoolean(stream);
			stamina_ = StreamUtil.ReadInt(stream);
			powerHealDecimal_ = StreamUtil.ReadInt(stream);
			actionWaitFrame_ = StreamUtil.ReadInt(stream);
			campCount_ = StreamUtil.ReadInt(stream);
			script_ = new java.util.Vector();
			int n = StreamUtil.ReadInt(stream);
			for (int i = 0; i < n; i++) {
				int[] cmd = new int[StreamUtil.ReadByte(stream)];
				for (int j = 0; j < cmd.Length; j++) {
					cmd[j] = StreamUtil.ReadInt(stream);
				}
				script_.AddElement(cmd);
			}
			if (type_ == TYPE_CUSTOMER) {
				visitedChipCount_ = new int[StreamUtil.ReadShort(stream)];
				for (int i = 0; i < visitedChipCount_.Length; i++) {
					visitedChipCount_[i] = StreamUtil.ReadInt(stream);
				}
			}
			if (type_ == TYPE_BUS) {
				passengers_ = new java.util.Vector();
				n = StreamUtil.ReadShort(stream);
				for (int i = 0; i < n; i++) {
					passengers_.AddElement(new java.lang.JInteger(StreamUtil.ReadInt(stream)));
				}
			}
			_setup();
		}
	}
}
