/*
 * Draws the contents of one sub-window, picked by type_. The kinds are a character card (info,
 * hire, dismiss, trainer pick, jockey pick), the training menu, the training or level-up
 * animation, the character list, the horse lists, the race entry and decline form, and the horse
 * transport scene; any other type is passed to _draw4. Each branch calls DrawWindow for the frame
 * and lays out text and sprites from the edge array it returns. Each branch registers touch areas
 * through surface.GameView.AddTouch, so input lines up with what was just drawn. The branches read
 * form state set elsewhere (page_, select_, select2_, mode_, frame_, loopCounter_, the list arrays
 * and qlist1_), and besides drawing the method writes list2_ and trainingBg_.
 */
using System.Linq;

namespace form {
    public partial class SubForm : MyFormBase {
        /// <summary>
        /// Runs once per frame. Each branch draws its window from scratch and registers its touch
        /// areas again, so layout and hit areas always come from the current form state.
        /// </summary>
        private void _draw3(bririlin.unity.ui.Graphics g) {
            // The five character-card types share one layout: a figure on the left, the main stats
            // on the right, and a record row and a cost row under the figure. They differ only in
            // window size, title, cost row, bottom text and footer command.
            if (type_ == TYPE_CHARAINFO || type_ == TYPE_EMPLOY || type_ == TYPE_LAYOFF || type_ == TYPE_TRAINER_SELECT || type_ == TYPE_JOCKEY_ENTRY) {
                int width = 218;
                int height = 186;
                string title = "騎手の情報";
                if (type_ == TYPE_EMPLOY) {
                    width = 218;
                    height = 202;
                    title = "騎手の雇用";
                } else if (type_ == TYPE_LAYOFF) {
                    width = 218;
                    height = 202;
                    title = "騎手の解雇";
                } else if (type_ == TYPE_TRAINER_SELECT) {
                    width = 218;
                    height = 202;
                    title = "担当騎手を選択しましょう";
                } else if (type_ == TYPE_JOCKEY_ENTRY) {
                    width = 218;
                    height = 186;
                    title = "騎手の選択";
                }
                // Every variant removes 21 from its height before DrawWindow, so 186 becomes 165
                // and 202 becomes 181. Any new variant set above gets the same reduction.
                height -= 21;
                // list1_.Length is passed as the page count with page_ as the current page, so
                // each page shows exactly one character. list1_ holds indices into
                // apdat_.characters_.
                int[] box = DrawWindow(g, width, height, title, 8, 24, 21, MyFormBase.WNDFLAG_BOX, page_, list1_.Length);
                int headerY = MyFormBase.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
                // list1_ must hold at least page_ + 1 entries; with an empty list the index here
                // would throw before anything else is drawn.
                data.Character character = apdat_.characters_[list1_[page_]];
                int column = 130;
                g.SetColor(30, 30, 30);
                g.DrawString(character.name_, 88.0f, headerY, 2);
                g.SetColor(60, 100, 200);
                // The header row shows status 0 by name and value next to the character's name,
                // apart from the MAIN_STATUS rows drawn further down.
                g.DrawString(data.Character.STATUSNAME[0], column + 5 + 20, headerY);
                g.SetColor(30, 30, 30);
                g.DrawString(character.status_[0], box[MyFormBase.WNDRET_BOX_RIGHT] - 10, headerY + 1, 4);
                int top = box[MyFormBase.WNDRET_BOX_TOP] + 20;
                int lineHeight = 20;
                int humanTop = top;
                int humanOffset = 37;
                // humanX is the midpoint between the inner left edge and column, minus 10.
                // Example: box left 20 gives inner edge 30, (130 - 30) / 2 = 50, and 30 + 50 - 10
                // = 70.
                int humanX = box[MyFormBase.WNDRET_BOX_LEFT] + 10 + (column - (box[MyFormBase.WNDRET_BOX_LEFT] + 10)) / 2 - 10;
                int humanY = (humanTop + humanOffset) - 3;
                bool inHouse = false;
                // The chip model behind the figure is drawn only when the character is in state 2
                // and SearchHuman finds a Human with a non-null house_. In every other case the
                // figure moves 10 pixels right instead.
                if (character.state_ == 2) {
                    game.Human human = apdat_.SearchHuman(character.id_);
                    if (human != null && human.house_ != null) {
                        inHouse = true;
                    }
                }
                if (inHouse) {
                    apdat_.DrawChipModel(g, apdat_.chipModels_[61], humanX - 15, humanY - 28, true, buildFrame_, true, (data.Character) null, humans_, mapchip_, loopCounter_);
                } else {
                    humanX += 10;
                }
                // In trainer select, list3_ runs parallel to list1_ and holds the horse index the
                // shown character is assigned to, or -1. An assigned character is drawn riding
                // that horse instead of standing.
                if (type_ == TYPE_TRAINER_SELECT && list3_[page_] != -1) {
                    // ElementAt comes from System.Linq and walks horseData_ to the given position,
                    // so list3_ values are positions in that sequence, not horse ids.
                    data.HorseData trainerHorse = (data.HorseData) apdat_.horseData_.ElementAt(list3_[page_]);
                    // The horse is drawn in two layers, 0 and then 2, at the same point. Only the
                    // second call takes the character id, which puts the rider on the horse.
                    apdat_.DrawHorse(g, humanX - 5, humanY - 3, trainerHorse, 0, apdat_.GetHorseFrame(0, loopCounter_, 5), character.id_);
                    apdat_.DrawHorse(g, humanX - 5, humanY - 3, trainerHorse, 2, apdat_.GetHorseFrame(2, loopCounter_, 5), character.id_);
                } else {
                    // (loopCounter_ / 10) % 2 switches the body frame between 0 and 1 every ten
                    // ticks: ticks 0-9 give 0 and ticks 10-19 give 1.
                    apdat_.DrawHuman(g, humanX, humanY, 2, (loopCounter_ / 10) % 2, character.id_);
                }
                // The record row starts two line heights below top, that is 40 pixels, under the
                // figure.
                int y = top + (lineHeight * 2);
                g.SetColor(60, 100, 200);
                g.DrawString("成績 ", box[MyFormBase.WNDRET_BOX_LEFT] + 10, y);
                g.SetColor(30, 30, 30);
                // Entry count and win count are joined with a tab to fill the two placeholders.
                // For example, 12 entries and 3 wins pass "12\t3".
                g.DrawString(MyFormBase.LT("<0>戦 <1>勝", character.entryCount_ + "\t" + character.entryWin_), column - 10, y, 4);
                y += lineHeight;
                // The cost row depends on type. Jockey entry shows a ride fee only for characters
                // that are not in state 2 and pass Check(8). Hiring shows the contract cost. All
                // other card types show the monthly salary from upkeepCost_.
                if (type_ == TYPE_JOCKEY_ENTRY) {
                    if (character.state_ != 2 && character.Check(8)) {
                        g.SetColor(200, 100, 60);
                        g.DrawString("依頼", box[MyFormBase.WNDRET_BOX_LEFT] + 10, y);
                        g.SetColor(30, 30, 30);
                        g.DrawString(MyFormBase.YEN(character.GetRideCost()), column - 10, y, 4);
                    }
                } else if (type_ == TYPE_EMPLOY) {
                    g.SetColor(60, 100, 200);
                    g.DrawString("契約", box[MyFormBase.WNDRET_BOX_LEFT] + 10, y);
                    g.SetColor(30, 30, 30);
                    // The contract cost turns red when CheckMoney says it cannot be paid. The
                    // footer's hire command (below) runs the same test, so the two always agree.
                    if (!apdat_.CheckMoney(character.GetContractCost())) {
                        g.SetColor(255, 0, 0);
                    }
                    g.DrawString(MyFormBase.YEN(character.GetContractCost()), column - 10, y, 4);
                } else {
                    g.SetColor(60, 100, 200);
                    g.DrawString("月給", box[MyFormBase.WNDRET_BOX_LEFT] + 10, y);
                    g.SetColor(30, 30, 30);
                    g.DrawString(MyFormBase.YEN(character.upkeepCost_), column - 10, y, 4);
                }
                // The stat column restarts at top and moves down one line height per MAIN_STATUS
                // entry. The same status index selects both the label from STATUSNAME and the
                // value from status_.
                y = top;
                for (int i = 0; i < data.Character.MAIN_STATUS.Length; i++) {
                    int status = data.Character.MAIN_STATUS[i];
                    int statusIcon = data.Character.GetStatusIcon(status);
                    // GetStatusIcon returns -1 for statuses without an icon; those rows still get
                    // their name and number, just with no sprite.
                    if (statusIcon != -1) {
                        apdat_.resCom_.DrawSeb(g, column + 5, y - 2, 74, statusIcon);
                    }
                    g.SetColor(60, 100, 200);
                    g.DrawString(data.Character.STATUSNAME[status], column + 5 + 20, y);
                    apdat_.DrawNumImage(g, 60, character.status_[status], box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y + 1, 0, 4);
                    y += lineHeight;
                }
                // Only hire and dismiss screens show a line of text 20 pixels above the box
                // bottom: employComment_ when hiring, layoffComment_ when dismissing.
                if (type_ == TYPE_EMPLOY || type_ == TYPE_LAYOFF) {
                    y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 20;
                    string comment = type_ != TYPE_EMPLOY ? character.layoffComment_ : character.employComment_;
                    g.SetColor(60, 100, 200);
                    g.DrawString2(comment, 120.0f, y, 2);
                }
                // The assignment note compares list3_ with the horse this form was opened for. A
                // match shows that the character is already assigned; another horse index shows
                // that horse's name; -1 leaves the line empty.
                if (type_ == TYPE_TRAINER_SELECT) {
                    y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 20;
                    g.SetColor(200, 100, 60);
                    if (list3_[page_] == horse_.id_) {
                        g.DrawString("担当済み", 120.0f, y, 2);
                    } else if (list3_[page_] != -1) {
                        data.HorseData assignedHorse = (data.HorseData) apdat_.horseData_.ElementAt(list3_[page_]);
                        g.DrawString(MyFormBase.LT("<0> を担当中", assignedHorse.name_), 120.0f, y, 2);
                    }
                }
                // Characters flagged new_ get a marker sprite just inside the top-left corner of
                // the box.
                if (character.new_) {
                    apdat_.resCom_.DrawSeb(g, box[MyFormBase.WNDRET_BOX_LEFT] + 3, box[MyFormBase.WNDRET_BOX_TOP] + 3, 16);
                }
                // This increment runs on every draw of the card, so the list2_ entry for the shown
                // character grows by one for each frame the card stays on screen. list2_ is
                // indexed by character id here, not by page.
                list2_[character.id_]++;
                int footerY = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
                // Each footer command returns its rectangle as x, y, width, height, and that
                // rectangle is registered as touch id 2. The tap area therefore follows the
                // label's drawn width.
                if (type_ == TYPE_CHARAINFO) {
                    g.SetColor(0, 0, 0);
                    int[] trainCommand = DrawCommand(g, "特訓する", 120, footerY, 2, true, 10, true);
                    surface.GameView.AddTouch(g, 2, trainCommand[0], trainCommand[1], trainCommand[2], trainCommand[3]);
                } else if (type_ == TYPE_EMPLOY) {
                    g.SetColor(0, 0, 0);
                    // The hire command is tinted red when the contract cost cannot be paid, but
                    // its touch area is still registered. Whether the tap is refused is decided by
                    // the input handling, not here.
                    if (!apdat_.CheckMoney(character.GetContractCost())) {
                        g.SetColor(255, 0, 0);
                    }
                    int[] hireCommand = DrawCommand(g, "雇用する", 120, footerY, 2, true, 10, true);
                    surface.GameView.AddTouch(g, 2, hireCommand[0], hireCommand[1], hireCommand[2], hireCommand[3]);
                } else if (type_ == TYPE_LAYOFF) {
                    g.SetColor(0, 0, 0);
                    int[] dismissCommand = DrawCommand(g, "解雇する", 120, footerY, 2, true, 10, true);
                    surface.GameView.AddTouch(g, 2, dismissCommand[0], dismissCommand[1], dismissCommand[2], dismissCommand[3]);
                } else if (type_ == TYPE_TRAINER_SELECT) {
                    int[] assignCommand = null;
                    g.SetColor(0, 0, 0);
                    // The trainer command toggles. If the character is not yet on horse_, the
                    // label offers to assign them to horse_ by name; if they already are, it
                    // offers to remove the assignment. Both labels share the same touch id.
                    assignCommand = list3_[page_] != horse_.id_ ? DrawCommand(g, MyFormBase.LT("<0> を担当する", horse_.name_), 120, footerY, 2, true, 10, true) : DrawCommand(g, "担当から外す", 120, footerY, 2, true, 10, true);
                    surface.GameView.AddTouch(g, 2, assignCommand[0], assignCommand[1], assignCommand[2], assignCommand[3]);
                } else if (type_ == TYPE_JOCKEY_ENTRY) {
                    g.SetColor(0, 0, 0);
                    int[] setCommand = DrawCommand(g, "設定する", 120, footerY, 2, true, 10, true);
                    surface.GameView.AddTouch(g, 2, setCommand[0], setCommand[1], setCommand[2], setCommand[3]);
                }
            } else if (type_ == TYPE_TRAINING_SELECT) {
                // The training menu shows five entries per page. The page count rounds up: 12
                // entries give (12 + 4) / 5 = 3 pages, 10 give 2, and an empty list gives 0.
                int[] box = DrawWindow(g, 218, 154, "特訓内容の選択", 8, 24, 21, 0, page_, ((list1_.Length + 5) - 1) / 5);
                int listRight = box[MyFormBase.WNDRET_BOX_RIGHT] - 70;
                data.TrainingData selectedTraining = null;
                // The selected training is at page_ * 5 + select_. On a partly filled last page
                // the cursor can sit on an empty row; the index then passes the list length and
                // selectedTraining stays null, which turns off the effect icons and the energy
                // cost below.
                if ((page_ * 5) + select_ < list1_.Length) {
                    selectedTraining = apdat_.trainingData_[list1_[(page_ * 5) + select_]];
                }
                int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
                int y = MyFormBase.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
                g.SetColor(30, 30, 30);
                g.DrawString(chara_.name_, 120.0f, y, 2);
                // The window is split in two boxes. The training list ends 70 pixels before the
                // right edge, and the stat panel fills the rest starting 5 pixels after it.
                apdat_.DrawBox(g, box[MyFormBase.WNDRET_BOX_LEFT], box[MyFormBase.WNDRET_BOX_TOP], listRight, box[MyFormBase.WNDRET_BOX_BOTTOM]);
                y = box[MyFormBase.WNDRET_BOX_TOP] + 9;
                int cursorX = 0;
                int cursorY = 0;
                int first = page_ * 5;
                // All five rows are drawn and made touchable even when the page holds fewer
                // trainings. Each row's touch value is the row number combined by bitwise OR with
                // 131072, so the handler receives the row within the page, not the list index.
                for (int row = 0; row < 5; row++) {
                    int index = first + row;
                    int color = row != select_ ? bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30) : main.AppData.COLOR_SELECT_TEXT;
                    if (row == select_) {
                        g.SetColor(main.AppData.COLOR_SELECT_BG);
                        // The selection bar covers the text area of the row, one pixel beyond it
                        // on every side. The cursor position is taken from this row for the arrow
                        // drawn after both boxes.
                        g.FillRectPoint((box[MyFormBase.WNDRET_BOX_LEFT] + 10) - 1, y - 1, (listRight - 10) + 1, y + 12 + 1);
                        cursorX = listRight - 10;
                        cursorY = y;
                    }
                    surface.GameView.AddTouch(g, 10, left - 1, y - 1, (listRight - 10) - left + 2, 14, 131072 | row, bririlin.unity.surface.TouchOption.Create(16));
                    if (index < list1_.Length) {
                        data.TrainingData training = apdat_.trainingData_[list1_[index]];
                        // A training is greyed out when its energy_ exceeds the character's status
                        // 0. For example, status 0 of 5 and energy_ 8 give -3, so the row turns
                        // grey, yet its touch area stays active.
                        if ((chara_.GetStatus(0) - training.energy_) < 0) {
                            color = bririlin.unity.ui.Graphics.GetColorOfRGB(128, 128, 128);
                        }
                        g.SetColor(color);
                        g.DrawString(MyFormBase.LF("10,,+1"), training.name_, box[MyFormBase.WNDRET_BOX_LEFT] + 10, y);
                        // The price turns red on its own when CheckMoney fails, after the name has
                        // been drawn in the row colour. A row can therefore be grey for energy and
                        // red for price at the same time.
                        if (!apdat_.CheckMoney(training.cost_)) {
                            g.SetColor(255, 0, 0);
                        }
                        g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.YEN(training.cost_), listRight - 10, y, 4);
                    }
                    y += 16;
                }
                int statusLeft = listRight + 5;
                apdat_.DrawBox(g, statusLeft, box[MyFormBase.WNDRET_BOX_TOP], box[MyFormBase.WNDRET_BOX_RIGHT], box[MyFormBase.WNDRET_BOX_BOTTOM]);
                y = box[MyFormBase.WNDRET_BOX_TOP] + 9;
                // The stat panel always shows the four statuses listed in CEFFIDSTATUS with their
                // current values. When a training is selected, GetEffectSebFrameStatus gives a
                // sprite sheet and frame for its effect on that status, or null for none.
                for (int i = 0; i < 4; i++) {
                    int status = data.TrainingData.CEFFIDSTATUS[i];
                    int statusIcon = data.Character.GetStatusIcon(status);
                    if (statusIcon != -1) {
                        apdat_.resCom_.DrawSeb(g, statusLeft + 10 - 1, y - 1, 74, statusIcon);
                    }
                    apdat_.DrawNumImage(g, 60, chara_.status_[status], box[MyFormBase.WNDRET_BOX_RIGHT] - 17, y + 1, 0, 4);
                    int[] effect = selectedTraining != null ? selectedTraining.GetEffectSebFrameStatus(status) : null;
                    if (effect != null) {
                        apdat_.resCom_.DrawSeb(g, box[MyFormBase.WNDRET_BOX_RIGHT] - 12, y, effect[0], effect[1]);
                    }
                    y += 16;
                }
                // The arrow cursor is drawn only while this form is the top form. If select_
                // matched no row, cursorX and cursorY stay 0 and the arrow appears near the
                // origin.
                if (apdat_.IsTopForm(this)) {
                    apdat_.resCom_.seb[0].Draw(g, cursorX + 20, (cursorY - 2) + 6, apdat_.resCom_.img, -1);
                }
                int footerX = box[MyFormBase.WNDRET_BOX_LEFT] + 3;
                int footerY = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
                g.SetColor(60, 100, 200);
                g.DrawString("気力", footerX, footerY);
                footerX += 48;
                g.SetColor(30, 30, 30);
                // The current energy turns red when the selected training would take status 0
                // below zero. This is the same test that greys list rows, applied only to the
                // selection.
                if (selectedTraining != null && (chara_.GetStatus(0) - selectedTraining.energy_) < 0) {
                    g.SetColor(255, 0, 0);
                }
                g.DrawString(chara_.GetStatus(0), footerX, footerY, 4);
                footerX += 5;
                if (selectedTraining != null) {
                    // The cost is shown as the negated energy_, so energy_ 8 prints -8 after the
                    // current value. Nothing is drawn when no training is selected.
                    int energyCost = -selectedTraining.energy_;
                    g.SetColor(255, 0, 0);
                    g.DrawString(energyCost, footerX, footerY);
                }
                footerX += 20;
                apdat_.resCom_.DrawSeb(g, footerX, footerY + 1, 46, 0);
                // The gauge fill is passed as a per-mille ratio out of 1000. For example, energy
                // 30 of max 60 gives 30 * 1000 / 60 = 500. GetStatusMax(0) must not be zero, since
                // it is the divisor.
                apdat_.DrawSeb(g, footerX, footerY + 1, apdat_.resCom_.seb[46], apdat_.resCom_.img, 1, (chara_.GetStatus(0) * 1000) / chara_.GetStatusMax(0), 1000);
                // The character stands three quarters of the way across the stat panel. For
                // example, a panel from 158 to 218 is 60 wide, so 60 * 75 / 100 = 45 gives x 203.
                apdat_.DrawHuman(g, statusLeft + (((box[MyFormBase.WNDRET_BOX_RIGHT] - statusLeft) * 75) / 100), footerY + 12, 2, apdat_.GetBodyFrame(2, loopCounter_), chara_.id_);
            } else if (type_ == TYPE_TRAINING || type_ == TYPE_LEVELUP) {
                // Training and level-up share one animated window driven by mode_ and frame_. Mode
                // 0 plays the exercise, mode 1 holds it, mode 2 shows the result, and mode 3 shows
                // the gain or the new level.
                string title = "特訓中";
                if (type_ == TYPE_LEVELUP) {
                    title = "レベルアップ中";
                }
                int[] box = DrawWindow(g, 218, 170, title, 8, 24, 21, MyFormBase.WNDFLAG_BOX);
                int headerY = MyFormBase.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
                g.SetColor(30, 30, 30);
                g.DrawString(chara_.name_, 120.0f, headerY, 2);
                int sceneX = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
                int sceneY = box[MyFormBase.WNDRET_BOX_TOP] + 10;
                int sceneWidth = 48;
                int sceneHeight = 66;
                int motion = 2;
                // bodyFrame is first computed for motion 2 from loopCounter_, before motion is
                // replaced below. Only modes 0 to 2 and up recompute it, so a mode_ outside those
                // keeps this idle frame even when motion is now 19 or 20.
                int bodyFrame = apdat_.GetBodyFrame(motion, loopCounter_);
                // A null training_ counts as animation 0. Animations 0 and 1 choose motions 20 and
                // 19; any other value keeps motion 2.
                int animation = training_ == null ? 0 : training_.animation_;
                if (animation == 0) {
                    motion = 20;
                }
                if (animation == 1) {
                    motion = 19;
                }
                // Mode 0 plays the chosen motion from frame_, and mode 1 freezes it on frame 0.
                if (mode_ == 0) {
                    bodyFrame = apdat_.GetBodyFrame(motion, frame_);
                }
                if (mode_ == 1) {
                    bodyFrame = 0;
                }
                // From mode 2 on, the figure stands on frame 0 unless the result is a big bonus or
                // this is a level-up. Those cases switch to motion 4 and use frame_ - 4, shifted
                // by one and taken modulo 2, so the two frames swap.
                if (mode_ >= 2) {
                    bodyFrame = 0;
                    if (trainingBigBonus_ || type_ == TYPE_LEVELUP) {
                        motion = 4;
                        bodyFrame = (1 + apdat_.GetBodyFrame(motion, frame_ - 4)) % 2;
                    }
                }
                // trainingBg_ is stored on the form and also picks the background frame, so the
                // scene backdrop always follows the training's animation value.
                trainingBg_ = animation;
                apdat_.resFarm_.DrawSeb(g, sceneX, sceneY, 16, trainingBg_);
                int aura = 0;
                // Characters with a non-zero useAuraType_ are drawn with aura value 8; all others
                // pass 0.
                if (chara_.useAuraType_ != 0) {
                    aura = 8;
                }
                // The figure stands centred in the 48-pixel scene, 10 pixels above its bottom. The
                // speech balloon and the level-up icon are placed relative to this point.
                int humanX = sceneX + (sceneWidth / 2);
                int humanY = sceneY + (sceneHeight - 10);
                apdat_.DrawHuman(g, humanX, humanY, motion, bodyFrame, chara_.id_, aura);
                if (mode_ >= 2 && trainingBigBonus_) {
                    apdat_.DrawFukidashi(g, humanX, humanY - 35, 0, frame_);
                }
                int statusX = sceneX + sceneWidth + 20;
                int y = box[MyFormBase.WNDRET_BOX_TOP] + 10;
                for (int i = 0; i < 4; i++) {
                    // qlist1_[i] holds two numbers for the i-th status in CEFFIDSTATUS: [0] is the
                    // value to show and [1] is the gain to show in mode 2. The number drawn is
                    // qlist1_[i][0], not the live status.
                    int status = data.TrainingData.CEFFIDSTATUS[i];
                    int statusIcon = data.Character.GetStatusIcon(status);
                    if (statusIcon != -1) {
                        apdat_.resCom_.DrawSeb(g, statusX, y - 1, 74, statusIcon);
                    }
                    g.SetColor(60, 100, 200);
                    g.DrawString(data.Character.STATUSNAME[status], statusX + 20, y);
                    int numColor = 60;
                    // The number's colour compares the live status with the value shown. It uses
                    // 24 when the live status is lower, 25 when higher, and 60 when equal, so a
                    // change is marked before the shown value catches up.
                    if (chara_.status_[status] < qlist1_[i][0]) {
                        numColor = 24;
                    } else if (chara_.status_[status] > qlist1_[i][0]) {
                        numColor = 25;
                    }
                    apdat_.DrawNumImage(g, numColor, qlist1_[i][0], statusX + 75, y + 1, 0, 4);
                    // The gain appears only in mode 2, only when positive, and only from frame_ 12
                    // on. Its x offset comes from Easing fed with frame_ - 12, so it starts moving
                    // when it first appears.
                    if (mode_ == 2 && qlist1_[i][1] > 0 && frame_ >= 12) {
                        apdat_.DrawNumImage(g, 24, ";", qlist1_[i][1], "", (statusX + 75) + 2 + bririlin.unity.graph.Graph.Easing(0, 5, 3, frame_ - 12, 80), y + 1, 0);
                    }
                    y += 18;
                }
                int messageY = box[MyFormBase.WNDRET_BOX_BOTTOM] - 22;
                // The progress bar is shown through mode 0 and the first 10 frames of mode 1. The
                // fill is progress * 1000 / 28, so frame_ 14 gives 500 and frame_ 28 gives 1000.
                // Mode 1 forces 40, which gives 1428.
                if (mode_ == 0 || (mode_ == 1 && frame_ < 10)) {
                    string text = "";
                    // In training the label is built from training_.name_, so training_ must be
                    // non-null here even though the animation lookup above allows null.
                    text = type_ != TYPE_TRAINING ? "レベルアップ中" : MyFormBase.LT("<0>中", training_.name_);
                    g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(text, 120.0f, messageY, 2);
                    int progress = frame_;
                    if (mode_ == 1) {
                        progress = 40;
                    }
                    apdat_.resFarm_.DrawSeb(g, sceneX, (sceneY + sceneHeight) - 8, 6, 0);
                    apdat_.DrawSeb(g, sceneX, (sceneY + sceneHeight) - 8, apdat_.resFarm_.seb[6], apdat_.resFarm_.img, 1, (progress * 1000) / 28, 1000);
                } else if (mode_ == 2) {
                    if (type_ == TYPE_TRAINING) {
                        // The clip confines the result text to a band 12 pixels high at messageY.
                        // textY is messageY + 12 minus ClampMax(frame_, 12), so the text moves
                        // with frame_ and only what lies inside the band is visible.
                        int textY = messageY + 12 - main.AppData.ClampMax(frame_, 12);
                        g.SetClip(0.0f, messageY, 240.0f, 12.0f);
                        // The result is picked in a fixed order. A negative cost_ shows the reward
                        // value3_, then a big bonus shows big success, then value2_ of zero or
                        // less shows failure, and anything else shows completion. By the third
                        // test cost_ is already known to be non-negative.
                        if (training_.cost_ < 0) {
                            g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString("報酬 " + MyFormBase.YEN(value3_), 120.0f, textY, 2);
                        } else if (trainingBigBonus_) {
                            g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 255));
                            g.DrawString("大成功!!", 120.0f, textY, 2);
                        } else if (value2_ <= 0 && training_.cost_ >= 0) {
                            g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString("失敗…", 120.0f, textY, 2);
                        } else {
                            g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString("完了", 120.0f, textY, 2);
                        }
                        g.ClearClip();
                    }
                } else if (mode_ == 3) {
                    if (type_ == TYPE_TRAINING) {
                        g.SetClip(0.0f, messageY - 1, 240.0f, 14.0f);
                        int textY = messageY + 12 - main.AppData.ClampMax(frame_, 12);
                        g.SetColor(60, 100, 200);
                        // Mode 3 has no reward case. A training with negative cost_ that is not a
                        // big bonus fails the cost_ >= 0 test and always reaches the ability-up
                        // message, whatever value2_ holds.
                        if (trainingBigBonus_) {
                            g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 255));
                            g.DrawString("能力が大幅アップしました!!", 120.0f, textY, 2);
                        } else if (value2_ <= 0 && training_.cost_ >= 0) {
                            g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString("失敗…", 120.0f, textY, 2);
                        } else {
                            g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString("能力がアップしました", 120.0f, textY, 2);
                        }
                        g.ClearClip();
                    } else if (type_ == TYPE_LEVELUP) {
                        // The level-up summary shows level_ + 1 as the new level and the salary
                        // change from upkeepCost_ to value3_. The icon above the head rises by an
                        // Easing value of frame_.
                        int textY = messageY - 6;
                        g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(MyFormBase.LT("ﾚﾍﾞﾙが Lv.<0>にｱｯﾌﾟ!!", chara_.level_ + 1), 120.0f, textY, 2);
                        g.DrawString(MyFormBase.LT("月給 <0> → <1>", MyFormBase.YEN(chara_.upkeepCost_) + "\t" + MyFormBase.YEN(value3_)), 120.0f, textY + 18, 2);
                        apdat_.resCom_.DrawSeb(g, humanX, humanY - 30 - bririlin.unity.graph.Graph.Easing(0, 20, 10, frame_, 50), 56);
                    }
                }
                int footerY = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
                // The OK command is drawn only when switch1_ is set, but AddTouch(2) is registered
                // in every mode, so touch id 2 is available even while the button is hidden.
                if (switch1_) {
                    DrawCommand(g, "了解", 120, footerY, 2, true, 10, true);
                }
                surface.GameView.AddTouch(2);
            } else if (type_ == TYPE_CHARALIST) {
                // tabs_ maps the tab position tab_ to a layout number. Layout 0 lists names with
                // monthly salary, and layout 1 lists short names with each main stat.
                int[] box = DrawWindow(g, 218, 186, "騎手の一覧", 8, 24, 21, MyFormBase.WNDFLAG_BOX, tab_, tabs_.Length);
                int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
                int tab = tabs_[tab_];
                // DrawScroll gets six visible rows, and the loop below draws from scrollValue_ for
                // at most six rows or until list1_ ends, so a short list leaves empty rows.
                DrawScroll(g, box, list1_.Length, 6, 0, 131072);
                int headerY = MyFormBase.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
                g.SetColor(60, 100, 200);
                if (tab == 0) {
                    g.DrawString("月給", box[MyFormBase.WNDRET_BOX_RIGHT] - 10, headerY, 4);
                } else if (tab == 1) {
                    for (int i = 0; i < data.Character.MAIN_STATUS.Length; i++) {
                        int status = data.Character.MAIN_STATUS[i];
                        g.SetColor(60, 100, 200);
                        // Stat columns are 34 pixels wide and counted back from the right edge,
                        // column i ending (i - n + 1) * 34 from it. With n = 4 the offsets are
                        // -102, -68, -34 and 0. Headers sit 5 pixels right of the values drawn per
                        // row.
                        g.DrawString(data.Character.STATUSNAME[status], (box[MyFormBase.WNDRET_BOX_RIGHT] - 10) + 5 + ((i - data.Character.MAIN_STATUS.Length + 1) * 34), headerY, 4);
                    }
                }
                int y = box[MyFormBase.WNDRET_BOX_TOP] + 9;
                for (int row = scrollValue_; row < scrollValue_ + 6 && row < list1_.Length; row++) {
                    data.Character character = apdat_.characters_[list1_[row]];
                    if (select_ == row) {
                        g.SetColor(main.AppData.COLOR_SELECT_BG);
                        int right = (box[MyFormBase.WNDRET_BOX_RIGHT] - 10) + 1;
                        // The selection bar starts 20 pixels in, past the portrait, so the small
                        // figure at left + 7 is never covered by the highlight.
                        g.FillRectPoint(left + 20 - 1, y - 1, right, y + 12 + 1);
                    }
                    int rowX = left + 20;
                    surface.GameView.AddTouch(g, 11, rowX - 1, y - 1, (box[MyFormBase.WNDRET_BOX_RIGHT] - 10) - rowX + 2, 14, 131072 | row);
                    // The clip starts at y - 3, which is the figure's base at y + 13 minus 16. It
                    // keeps the top of each portrait from running into the row above.
                    g.SetClip(0.0f, (y + 13) - 16, 240.0f, 240.0f);
                    apdat_.DrawHuman(g, left + 7, y + 13, 0, 0, character.id_, 0, -1, -1);
                    g.ClearClip();
                    int color = select_ != row ? main.AppData.COLOR_FONT_BLACK : main.AppData.COLOR_SELECT_TEXT;
                    g.SetColor(color);
                    g.SetColor(select_ != row ? main.AppData.COLOR_FONT_BLACK : main.AppData.COLOR_SELECT_TEXT);
                    if (tab == 0) {
                        g.DrawString(MyFormBase.LF("10,,+1"), character.name_, left + 20, y);
                        g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.YEN(character.upkeepCost_), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
                    } else if (tab == 1) {
                        g.DrawString(MyFormBase.LF("10,,+1"), character.omit_, left + 20, y);
                        for (int i = 0; i < data.Character.MAIN_STATUS.Length; i++) {
                            g.DrawString(MyFormBase.LF("10,,+1"), character.status_[data.Character.MAIN_STATUS[i]], (box[MyFormBase.WNDRET_BOX_RIGHT] - 10) + ((i - data.Character.MAIN_STATUS.Length + 1) * 34), y, 4);
                        }
                    }
                    // The arrow cursor needs all four conditions: this form on top, this row
                    // selected, a non-empty list, and a list1_ value at select_ greater than -10.
                    if (apdat_.IsTopForm(this) && select_ == row && list1_.Length > 0 && list1_[select_] > -10) {
                        apdat_.resCom_.seb[1].Draw(g, left - 12, y + 6, apdat_.resCom_.img, -1);
                    }
                    y += 16;
                }
                int footerY = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
                g.SetColor(60, 100, 200);
                g.DrawString("タッチで詳細を確認します", 120.0f, footerY, 2);
            } else if (type_ == TYPE_HORSEBUYLIST || type_ == TYPE_HORSELIST || type_ == TYPE_TRAIN_PLAN) {
                // The null at the end of the chain is never reached, because this branch admits
                // only the three horse types. The training plan window is taller and has no tab
                // arguments, unlike the two list windows.
                int[] box = type_ == TYPE_HORSEBUYLIST ? DrawWindow(g, 218, 186, "候補馬の一覧", 8, 24, 21, MyFormBase.WNDFLAG_BOX, tab_, tabs_.Length) : type_ == TYPE_HORSELIST ? DrawWindow(g, 218, 186, "馬の一覧", 8, 24, 21, MyFormBase.WNDFLAG_BOX, tab_, tabs_.Length) : type_ == TYPE_TRAIN_PLAN ? DrawWindow(g, 218, 202, "調教計画", 8, 24, 21, MyFormBase.WNDFLAG_BOX) : null;
                int tab = tabs_[tab_];
                // The training plan shows three horse rows per screen and the two lists show six,
                // using the same DrawHorseList layout chosen by the current tab.
                if (type_ == TYPE_TRAIN_PLAN) {
                    DrawHorseList(g, box, tabs_[tab_], 3);
                } else {
                    DrawHorseList(g, box, tabs_[tab_], 6);
                }
                int footerY = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
                data.HorseData horse = null;
                // select_ is used directly as a list1_ index here, not page-relative. horse stays
                // null when select_ is past the end, and every footer branch below handles that.
                if (select_ < list1_.Length) {
                    horse = (data.HorseData) apdat_.horseData_.ElementAt(list1_[select_]);
                }
                g.SetColor(60, 100, 200);
                // The footer text depends on the tab. Layout 5 shows the bloodline and two
                // statuses. Layouts 1 and 2 show the MAINLIST_STATUS row, unless the horse is a
                // foal. The training plan shows a hint chosen by select2_, and the other cases
                // show a line asking the player to tap for details.
                if (tab == 5) {
                    g.DrawString(MyFormBase.LF(",-5"), "血統", box[MyFormBase.WNDRET_BOX_LEFT] + 5, footerY);
                    g.SetColor(30, 30, 30);
                    if (horse != null) {
                        g.DrawString(apdat_.bloodData_[horse.blood_].name_, box[MyFormBase.WNDRET_BOX_LEFT] + 35 + 30, footerY, 2);
                    }
                    for (int i = 0; i < 2; i++) {
                        // GetEvenlyDivisionArea splits the last 90 pixels before the right margin
                        // into two cells: i = 0 shows status 2 and i = 1 shows status 3. Values
                        // are drawn from the cell's second coordinate.
                        int[] area = apdat_.GetEvenlyDivisionArea(box[MyFormBase.WNDRET_BOX_RIGHT] - 95, box[MyFormBase.WNDRET_BOX_RIGHT] - 5, 5, i, 2);
                        int status = i != 0 ? 3 : 2;
                        int statusIcon = data.HorseData.GetStatusIcon(status);
                        if (statusIcon != -1) {
                            apdat_.resCom_.DrawSeb(g, area[0], footerY - 1, 74, statusIcon);
                        }
                        if (horse != null) {
                            apdat_.DrawNumImage(g, 60, horse.GetStatus(status), area[1], footerY + 1, 0, 4);
                        }
                    }
                } else if ((horse == null || !horse.foal_) && (tab == 1 || tab == 2)) {
                    for (int i = 0; i < data.HorseData.MAINLIST_STATUS.Length; i++) {
                        int[] area = apdat_.GetEvenlyDivisionArea(box[MyFormBase.WNDRET_BOX_LEFT] + 5, box[MyFormBase.WNDRET_BOX_RIGHT] - 5, 10, i, data.HorseData.MAINLIST_STATUS.Length);
                        int status = data.HorseData.MAINLIST_STATUS[i];
                        int statusIcon = data.HorseData.GetStatusIcon(status);
                        if (statusIcon != -1) {
                            apdat_.resCom_.DrawSeb(g, area[0], footerY - 1, 74, statusIcon);
                        } else {
                            g.SetColor(60, 100, 200);
                            g.DrawString(data.HorseData.STATUSNAME[status], area[0], footerY);
                        }
                        g.SetColor(30, 30, 30);
                        if (horse != null) {
                            // STATUSPARAMS[status][1] equal to 1 draws the value with the number
                            // sprites; any other flag draws it as plain text at the same spot.
                            if (data.HorseData.STATUSPARAMS[status][1] == 1) {
                                apdat_.DrawNumImage(g, 60, horse.GetStatus(status), area[1], footerY + 1, 0, 4);
                            } else {
                                g.DrawString(horse.GetStatus(status), area[1], footerY, 4);
                            }
                        }
                    }
                } else if (type_ == TYPE_TRAIN_PLAN) {
                    if (select2_ > 1) {
                        g.DrawString("調教能力が高い人ほど効果的です", 120.0f, footerY, 2);
                    } else {
                        g.DrawString("優先的に利用する施設を設定します", 120.0f, footerY, 2);
                    }
                } else {
                    g.DrawString("タッチで詳細を確認します", 120.0f, footerY, 2);
                }
            } else if (type_ == TYPE_CANDIDACY_VOTE || type_ == TYPE_DECLINE) {
                // One 60-pixel row is drawn per qlist1_ slot, so the window height is 64 + 60n +
                // 9; two slots give 193. Each slot is [horse position or -1, character index or
                // -1].
                int rowHeight = 60;
                int windowHeight = 64 + (qlist1_.Length * rowHeight) + 9;
                int[] box = DrawWindow(g, 218, windowHeight, MyFormBase.LT("<0> 出馬投票", entry_.name_), 8, 24, 30, MyFormBase.WNDFLAG_BOX);
                int headerY = MyFormBase.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
                int columnLeft = box[MyFormBase.WNDRET_BOX_LEFT] + 50;
                int trackType = entry_.GetTrackType();
                // The columns show statuses 2 to 5 and then the status that TRACK_STATUS pairs
                // with this race's track type, so the last column changes with the race.
                int[] statuses = {2, 3, 4, 5, data.HorseData.TRACK_STATUS[trackType]};
                for (int i = 0; i < statuses.Length; i++) {
                    int[] area = apdat_.GetEvenlyDivisionArea(columnLeft + 5, box[MyFormBase.WNDRET_BOX_RIGHT], 0, i, statuses.Length);
                    int statusIcon = data.HorseData.GetStatusIcon(statuses[i]);
                    apdat_.resCom_.DrawSebAnchor(g, area[0] + ((area[1] - area[0]) / 2), headerY - 1, 74, statusIcon, 2);
                }
                int rowTop = box[MyFormBase.WNDRET_BOX_TOP] + 1;
                // selectIndex goes up twice per slot, once for the horse line and once for the
                // jockey line. In the vote form select_ therefore ranges from 0 to 2n - 1 over the
                // lines, and 2n is the apply command.
                int selectIndex = 0;
                for (int slot = 0; slot < qlist1_.Length; slot++) {
                    int y = rowTop;
                    if (slot > 0) {
                        g.SetColor(main.AppData.COLOR_RULED_LINE);
                        g.DrawLine(box[MyFormBase.WNDRET_BOX_LEFT] + 2, y, box[MyFormBase.WNDRET_BOX_RIGHT] - 2, y, 1.0f);
                    }
                    y += 6;
                    // An empty slot uses -1 for the horse or the jockey; each null is handled
                    // separately below, so a slot can have a jockey without a horse.
                    data.HorseData horse = qlist1_[slot][0] != -1 ? (data.HorseData) apdat_.horseData_.ElementAt(qlist1_[slot][0]) : null;
                    data.Character jockey = qlist1_[slot][1] != -1 ? apdat_.characters_[qlist1_[slot][1]] : null;
                    int portraitLeft = box[MyFormBase.WNDRET_BOX_LEFT];
                    int portraitTop = y + 1;
                    int portraitWidth = 50;
                    int portraitHeight = 54;
                    g.SetColor(main.AppData.COLOR_RULED_LINE);
                    g.DrawLine(portraitLeft + portraitWidth, rowTop, portraitLeft + portraitWidth, rowTop + rowHeight - 1, 1.0f);
                    if (horse == null) {
                        g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString((slot + 1) + "頭目の出馬枠", columnLeft + ((box[MyFormBase.WNDRET_BOX_RIGHT] - columnLeft) / 2), y, 2);
                    } else {
                        for (int i = 0; i < statuses.Length; i++) {
                            int[] area = apdat_.GetEvenlyDivisionArea(columnLeft + 5, box[MyFormBase.WNDRET_BOX_RIGHT], 0, i, statuses.Length);
                            int status = statuses[i];
                            // Each column shows a number when STATUSPARAMS[...][1] is 1, or a
                            // compatibility sprite from GetStatusCompati when [2] is 1; statuses
                            // with neither flag leave the cell blank.
                            if (data.HorseData.STATUSPARAMS[status][1] == 1) {
                                apdat_.DrawNumImage(g, 60, horse.GetStatus(status), area[2], y, 0, 2);
                            } else if (data.HorseData.STATUSPARAMS[status][2] == 1) {
                                apdat_.resCom_.DrawSebAnchor(g, area[2], y - 3, 43, data.HorseData.GetStatusCompati(status, horse.GetStatus(status)), 2);
                            }
                        }
                    }
                    y += 14;
                    g.SetColor(main.AppData.COLOR_RULED_LINE);
                    g.DrawLine(columnLeft, y, box[MyFormBase.WNDRET_BOX_RIGHT] - 3, y, 1.0f);
                    // In decline mode a vertical rule separates the run check box column, 32
                    // pixels from the right edge, from the names.
                    if (type_ == TYPE_DECLINE) {
                        g.DrawLine(box[MyFormBase.WNDRET_BOX_RIGHT] - 32, y, box[MyFormBase.WNDRET_BOX_RIGHT] - 32, rowTop + rowHeight - 1, 1.0f);
                    }
                    y += 6;
                    // The clip ends at the portrait column's right edge, so large horse and rider
                    // sprites cannot draw into the name area.
                    g.SetClip(0.0f, 0.0f, portraitLeft + portraitWidth, 240.0f);
                    // A slot with a jockey but no horse shows the jockey alone. A slot with a
                    // horse shows it in two layers with the jockey as rider (or -1), plus a gauge
                    // of status 1 across the portrait.
                    if (horse == null && jockey != null) {
                        apdat_.DrawHuman(g, portraitLeft + (portraitWidth / 2), (portraitTop + portraitHeight) - 2, 2, apdat_.GetBodyFrame(2, loopCounter_), jockey.id_);
                    }
                    if (horse != null) {
                        int frameSpeed = 1;
                        apdat_.DrawHorse(g, (portraitLeft + (portraitWidth / 2)) - 2, (portraitTop + portraitHeight) - 6, horse, 0, frameSpeed);
                        apdat_.DrawHorse(g, (portraitLeft + (portraitWidth / 2)) - 2, (portraitTop + portraitHeight) - 6, horse, 2, apdat_.GetHorseFrame(2, loopCounter_, frameSpeed), jockey != null ? jockey.id_ : -1);
                        apdat_.DrawStatusGauge(g, portraitLeft + 6, portraitTop - 3, portraitWidth - 10, horse.GetStatus(1), 1, horse);
                    }
                    g.ClearClip();
                    int labelX = portraitLeft + portraitWidth + 5;
                    g.SetColor(60, 100, 200);
                    g.DrawString(MyFormBase.LF("10,,+1"), "出馬", labelX, y);
                    if (type_ == TYPE_DECLINE) {
                        g.SetColor(30, 30, 30);
                        DrawSelect(MyFormBase.LF("10,,+1"), g, horse != null ? horse.name_ : "------------", labelX + 30, y, 84, 2, false, false);
                    } else {
                        g.SetColor(30, 30, 30);
                        // Each editable line has a remove command, selected when select2_ is 1,
                        // and a picker, selected when select2_ is 0. Both send the line number
                        // combined with 131072; their ExtendValues differ only in the lowest bit,
                        // which tells the handler which one was tapped.
                        int[] removeHorse = DrawSelect(MyFormBase.LF("10,,+1"), g, "外す", box[MyFormBase.WNDRET_BOX_RIGHT] - 5, y, 4, select_ == selectIndex && select2_ == 1, select_ == selectIndex && select2_ == 1);
                        surface.GameView.AddTouch(g, 3, removeHorse[0], removeHorse[1], removeHorse[2], removeHorse[3], 131072 | selectIndex, bririlin.unity.surface.TouchOption.Create(4).ExtendValues(851969).Margin(0, 16, 8, 8));
                        g.SetColor(30, 30, 30);
                        int[] selectHorse = DrawSelect(MyFormBase.LF("10,,+1"), g, horse != null ? horse.name_ : "------------", labelX + 30, y, 84, 2, select_ == selectIndex && select2_ == 0, select_ == selectIndex && select2_ == 0);
                        surface.GameView.AddTouch(g, 3, selectHorse[0], selectHorse[1], selectHorse[2], selectHorse[3], 131072 | selectIndex, bririlin.unity.surface.TouchOption.Create(4).ExtendValues(851968).Margin(16, 3, 8, 8));
                    }
                    selectIndex++;
                    y += 18;
                    g.SetColor(60, 100, 200);
                    g.DrawString(MyFormBase.LF("10,,+1"), "騎手 ", labelX, y);
                    if (type_ == TYPE_DECLINE) {
                        g.SetColor(30, 30, 30);
                        DrawSelect(MyFormBase.LF("10,,+1"), g, jockey != null ? jockey.name_ : "------------", labelX + 30, y, 84, 2, false, false);
                    } else {
                        g.SetColor(30, 30, 30);
                        int[] removeJockey = DrawSelect(MyFormBase.LF("10,,+1"), g, "外す", box[MyFormBase.WNDRET_BOX_RIGHT] - 5, y, 4, select_ == selectIndex && select2_ == 1, select_ == selectIndex && select2_ == 1);
                        surface.GameView.AddTouch(g, 3, removeJockey[0], removeJockey[1], removeJockey[2], removeJockey[3], 131072 | selectIndex, bririlin.unity.surface.TouchOption.Create(4).ExtendValues(851969).Margin(0, 16, 8, 8));
                        g.SetColor(30, 30, 30);
                        int[] selectJockey = DrawSelect(MyFormBase.LF("10,,+1"), g, jockey != null ? jockey.name_ : "------------", labelX + 30, y, 84, 2, select_ == selectIndex && select2_ == 0, select_ == selectIndex && select2_ == 0);
                        surface.GameView.AddTouch(g, 3, selectJockey[0], selectJockey[1], selectJockey[2], selectJockey[3], 131072 | selectIndex, bririlin.unity.surface.TouchOption.Create(4).ExtendValues(851968).Margin(16, 3, 8, 8));
                    }
                    selectIndex++;
                    // Decline mode adds a run check box per slot, ticked when list1_[slot] is 1.
                    // Here select_ is compared with the slot number instead of the per-line
                    // selectIndex.
                    if (type_ == TYPE_DECLINE) {
                        int checkX = box[MyFormBase.WNDRET_BOX_RIGHT] - 4;
                        y -= 18;
                        g.SetColor(60, 100, 200);
                        g.DrawString("出走", checkX, y, 4);
                        y += 18;
                        g.SetColor(0, 0, 0);
                        g.DrawRect2(checkX - 24, y, 12.0f, 12.0f);
                        // The tick sprite's x is one pixel inside the 12-by-12 box drawn just
                        // before it.
                        if (list1_[slot] == 1) {
                            apdat_.resCom_.DrawSeb(g, (checkX - 24) + 1, y, 76);
                        }
                        if (select_ == slot) {
                            apdat_.resCom_.DrawSeb(g, checkX - 1, y + 6, 0);
                        }
                        surface.GameView.AddTouch(g, 3, checkX - 24, y, 12, 12, 131072 | slot, bririlin.unity.surface.TouchOption.Create(4));
                    }
                    rowTop += rowHeight;
                }
                // The footer is moved 10 pixels below the usual footer line to clear the taller
                // rows.
                int footerY = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]) + 10;
                if (type_ == TYPE_DECLINE) {
                    // In decline mode, select_ equal to the slot count selects the footer;
                    // select2_ 0 highlights the decline-all command and 1 the reapply command.
                    // Both send the same base value and differ only in ExtendValues.
                    bool footerSelected = select_ == qlist1_.Length;
                    g.SetColor(30, 30, 30);
                    int[] declineAll = DrawCommand(g, "全馬辞退", 80, footerY, 2, footerSelected && select2_ == 0, 10, footerSelected && select2_ == 0);
                    surface.GameView.AddTouch(g, 2, declineAll[0], declineAll[1], declineAll[2], declineAll[3], 131072 | qlist1_.Length, bririlin.unity.surface.TouchOption.Create().ExtendValues(851968));
                    int[] reapply = DrawCommand(g, "再申請する", 160, footerY, 2, footerSelected && select2_ == 1, 10, footerSelected && select2_ == 1);
                    surface.GameView.AddTouch(g, 2, reapply[0], reapply[1], reapply[2], reapply[3], 131072 | qlist1_.Length, bririlin.unity.surface.TouchOption.Create().ExtendValues(851969));
                } else {
                    g.SetColor(30, 30, 30);
                    // In the vote form the apply command counts as selected when select_ is 2n,
                    // the index right after the last horse and jockey lines.
                    int[] apply = DrawCommand(g, "申請する", 120, footerY, 2, select_ == qlist1_.Length * 2, 10, select_ == qlist1_.Length * 2);
                    surface.GameView.AddTouch(g, 2, apply[0], apply[1], apply[2], apply[3], 131072 | (qlist1_.Length * 2));
                }
            } else if (type_ == TYPE_TRANSPORT_READY) {
                // The window is 8 pixels wider when Jp() is false. The grade icon and the track
                // icons below also shift by Jp() to suit that width.
                int[] box = DrawWindow(g, 204 + (MyFormBase.Jp() ? 0 : 8), 186, "競走馬の輸送", 8, 24, 21, MyFormBase.WNDFLAG_BOX);
                bririlin.unity.ui.Font font = g.GetFont(null);
                int headerY = MyFormBase.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
                // Races with tripleCrown_ of -1 show a grade icon from grade_; all others show a
                // fixed farm sprite in that spot.
                if (entry_.tripleCrown_ == -1) {
                    apdat_.resCom_.DrawSebAnchor(g, box[MyFormBase.WNDRET_BOX_LEFT] + 5, headerY + 13, 94, entry_.grade_, 64);
                } else {
                    apdat_.resFarm_.DrawSeb(g, box[MyFormBase.WNDRET_BOX_LEFT] + (MyFormBase.Jp() ? 0 : -8), (headerY - 2) + 3, 2);
                }
                // The name's highlight bar is sized from the measured text, 5 pixels past it on
                // each side and centred on x 120. For example, width 60 gives a bar from 85, 70
                // wide.
                int nameWidth = font.StringWidth(MyFormBase.LF("10,,+1"), entry_.name_);
                g.SetColor(255, 190, 100);
                g.FillRect(120 - (nameWidth / 2) - 5, headerY - 1, nameWidth + 10, 14.0f);
                g.SetColor(30, 30, 30);
                g.DrawString(MyFormBase.LF("10,,+1"), entry_.name_, 120.0f, headerY, 2);
                int iconStep = MyFormBase.Jp() ? 18 : 15;
                // One track icon is drawn per GetTrackLevel step, going left from the right edge
                // by 18 pixels (Jp) or 15 per icon.
                for (int level = 0; level < entry_.GetTrackLevel(); level++) {
                    apdat_.resCom_.DrawSebAnchor(g, ((box[MyFormBase.WNDRET_BOX_RIGHT] - 5) - (level * iconStep)) + (MyFormBase.Jp() ? 0 : 6), headerY - 1, 74, main.AppData.TRACKICON[entry_.GetTrackType()], 4);
                }
                int eventId = eventIds_[0];
                int viewWidth = 180;
                int viewHeight = 81;
                // The 180-by-81 scene is centred in the box. For example, a box width of 200 gives
                // an x offset of 10.
                int viewX = box[MyFormBase.WNDRET_BOX_LEFT] + ((box[MyFormBase.WNDRET_BOX_WIDTH] - viewWidth) / 2);
                int viewY = box[MyFormBase.WNDRET_BOX_TOP] + 4;
                // Modes 0 and 1 show the loading scene. list2_ here holds the qlist1_ indices of
                // the horses to draw, in draw order. ary1_ holds, for each index, a position array
                // with x and y offsets at [0] and [1], a state at [3] and a motion frame at [4].
                if (mode_ == 0 || mode_ == 1) {
                    resEvents_[eventId].DrawSeb(g, viewX, viewY, 0);
                    // truckX sits 318 pixels right of viewX, far past the 180-wide view. truckX -
                    // 185 is the line horses cross when boarding, and lift eases up as a horse's x
                    // passes that line.
                    int truckX = viewX + viewWidth + 138;
                    int truckY = (viewY + viewHeight) - 5;
                    g.SetClip(viewX + 1, viewY + 1, 178.0f, 79.0f);
                    apdat_.resTransport_.DrawSeb(g, truckX, truckY, 1, 2);
                    int cursorX = 0;
                    for (int i = 0; i < list2_.Length; i++) {
                        int entryIndex = list2_[i];
                        data.HorseData horse = (data.HorseData) apdat_.horseData_.ElementAt(qlist1_[entryIndex][0]);
                        data.Character jockey = apdat_.characters_[qlist1_[entryIndex][1]];
                        int frameSpeed = 1;
                        int[] position = (int[]) ary1_.ElementAt(entryIndex);
                        int horseX = position[0] + viewX;
                        int horseY = position[1] + truckY - 2;
                        int state = position[3];
                        int motionFrame = position[4];
                        int lift = bririlin.unity.graph.Graph.Easing(0, 15, 41, (horseX + 4) - (truckX - 185), 0);
                        // Horses whose list1_ entry is 1 are drawn mounted, and their motion
                        // switches to 3 while state is 1 with a non-negative motion frame. Other
                        // horses are drawn unmounted, with the jockey standing beside them and an
                        // extra horse layer 6 on top.
                        if (list1_[entryIndex] == 1) {
                            int motion = 2;
                            int horseFrame = apdat_.GetHorseFrame(motion, loopCounter_, frameSpeed);
                            if (state == 1 && motionFrame >= 0) {
                                motion = 3;
                                horseFrame = apdat_.GetHorseFrame(motion, motionFrame, frameSpeed);
                            }
                            // The base layer is clipped to the left of the boarding line, so it
                            // disappears as the horse moves into the truck. PopClip then restores
                            // the previous clip for the other layers.
                            g.ClipRect(0.0f, 0.0f, (truckX - 185) + 3, 240.0f, true);
                            apdat_.DrawHorse(g, horseX, horseY, horse, 0, frameSpeed);
                            g.PopClip();
                            apdat_.DrawHorse(g, horseX, horseY - lift, horse, motion, horseFrame, jockey.id_);
                            if (state == 0) {
                                apdat_.DrawStatusGauge(g, horseX - 15, horseY - lift - 60, 38, horse.GetStatus(1), 1, horse);
                            }
                        } else {
                            g.ClipRect(0.0f, 0.0f, (truckX - 185) + 3, 240.0f, true);
                            apdat_.DrawHorse(g, horseX, horseY + 2, horse, 0, frameSpeed);
                            g.PopClip();
                            apdat_.DrawHuman(g, horseX + 10, horseY, 2, apdat_.GetBodyFrame(2, loopCounter_), jockey.id_);
                            apdat_.DrawHorse(g, horseX, horseY + 2, horse, 6, 1);
                            if (state == 0) {
                                apdat_.DrawStatusGauge(g, horseX - 15, horseY - lift - 60, 38, horse.GetStatus(1), 1, horse);
                            }
                        }
                        if (mode_ == 0) {
                            // Horse touch areas exist only in mode 0. Each sends 131072 plus
                            // ExtendValues of 917504 combined with its entry index, which tells
                            // the handler which horse was tapped.
                            surface.GameView.AddTouch(g, 6, horseX - 20, horseY - 40, 40, 45, 131072, bririlin.unity.surface.TouchOption.Create().ExtendValues(917504 | entryIndex));
                        }
                        if (page_ == entryIndex) {
                            cursorX = horseX;
                        }
                    }
                    // The truck's front layer is drawn after all horses so it covers them; the
                    // back layer was drawn before the loop.
                    apdat_.resTransport_.DrawSeb(g, truckX, truckY, 2, 2);
                    if (mode_ == 0 && select_ == 0) {
                        apdat_.resCom_.DrawSeb(g, cursorX + 5, (viewY + viewHeight) - 45 + ((loopCounter_ / 8) % 2), 75);
                    }
                    if (mode_ == 1) {
                        // In mode 1 the view fades to black with Easing of frame_ - 20, so
                        // darkening starts at frame 20. That is also when the boarding text below
                        // stops showing.
                        int fade = bririlin.unity.graph.Graph.Easing(0, 255, 15, frame_ - 20, 0);
                        if (fade > 0) {
                            g.SetRenderMode(1, fade, 255 - fade);
                            g.SetColor(0, 0, 0);
                            g.FillRect(viewX, viewY, viewWidth, viewHeight);
                            g.SetRenderMode();
                        }
                    }
                    g.ClearClip();
                } else if (mode_ == 2) {
                    // Mode 2 shows travel. A transport_ of 0 shows the road scene with the truck;
                    // any other value shows only a moving ship sprite. Both fade in from black at
                    // the start.
                    int transport = entry_.GetRaceTrack().transport_;
                    if (transport == 0) {
                        apdat_.resTransport_.DrawSeb(g, viewX, viewY, 0);
                        // The truck starts 40 pixels left of the view and moves 4 pixels per
                        // frame, so frame 30 puts it at viewX + 80. The wheel frame switches every
                        // 6 frames and lifts the load by 1 pixel on frame 1.
                        int busX = (viewX - 40) + (frame_ * 4);
                        int busY = (viewY + viewHeight) - 3;
                        int wheel = (frame_ / 6) % 2;
                        int horseSpacing = 44;
                        int humanSpacing = 14;
                        int bounce = 0;
                        if (wheel == 1) {
                            bounce = 1;
                        }
                        g.SetClip(viewX + 1, viewY + 1, 178.0f, 79.0f);
                        apdat_.resTransport_.DrawSeb(g, busX, busY, 1, wheel);
                        // At most two passengers are drawn, between the truck's back and front
                        // layers, so they appear inside it.
                        for (int i = 0; i < apdat_.candidacyVotes_.Length && i < 2; i++) {
                            apdat_.DrawHuman(g, (busX - 23) - (humanSpacing * i), (bounce + busY) - 24 + 14, 6, 0, apdat_.candidacyVotes_[i][1], 0);
                        }
                        apdat_.resTransport_.DrawSeb(g, busX, busY, 2, wheel);
                        for (int i = 0; i < apdat_.candidacyVotes_.Length && i < 2; i++) {
                            data.HorseData horse = (data.HorseData) apdat_.horseData_.ElementAt(apdat_.candidacyVotes_[i][0]);
                            int horseX = (busX - 62) - (horseSpacing * i);
                            int horseY = (bounce + busY) - 36;
                            // The clip passes only the area above horseY, so each loaded horse
                            // shows only above the truck bed.
                            g.ClipRect(horseX - 10, 0.0f, 240.0f, horseY, true);
                            apdat_.DrawHorse(g, horseX - 14, horseY + 4, horse, 2, apdat_.GetHorseFrame(2, 0, 2));
                            g.PopClip();
                        }
                        // A third entry, if present, runs behind on the ground at 3 pixels per
                        // frame, starting 200 pixels left of the view, drawn in layers 0 and 5
                        // with its jockey.
                        int third = 2;
                        if (third < apdat_.candidacyVotes_.Length) {
                            data.HorseData horse = (data.HorseData) apdat_.horseData_.ElementAt(apdat_.candidacyVotes_[third][0]);
                            int horseX = (viewX - 200) + (frame_ * 3);
                            int horseY = busY - 2;
                            apdat_.DrawHorse(g, horseX, horseY, horse, 0, apdat_.GetHorseFrame(0, 0, 1));
                            apdat_.DrawHorse(g, horseX, horseY, horse, 5, apdat_.GetHorseFrame(5, frame_, 1), apdat_.candidacyVotes_[third][1]);
                        }
                        int fade = bririlin.unity.graph.Graph.Easing(255, 0, 15, frame_, 0);
                        if (fade > 0) {
                            g.SetRenderMode(1, fade, 255 - fade);
                            g.SetColor(0, 0, 0);
                            g.FillRect(viewX, viewY, viewWidth, viewHeight);
                            g.SetRenderMode();
                        }
                        g.ClearClip();
                    } else {
                        apdat_.resTransport_.DrawSeb(g, viewX, viewY, 3);
                        // The ship starts 100 pixels left of the view and moves 6 pixels per
                        // frame, faster than the truck.
                        int shipX = (viewX - 100) + (frame_ * 6);
                        int shipY = (viewY + viewHeight) - 18;
                        g.SetClip(viewX + 1, viewY + 1, 178.0f, 79.0f);
                        apdat_.resTransport_.DrawSeb(g, shipX, shipY, 4);
                        int fade = bririlin.unity.graph.Graph.Easing(255, 0, 15, frame_, 0);
                        if (fade > 0) {
                            g.SetRenderMode(1, fade, 255 - fade);
                            g.SetColor(0, 0, 0);
                            g.FillRect(viewX, viewY, viewWidth, viewHeight);
                            g.SetRenderMode();
                        }
                        g.ClearClip();
                    }
                }
                // The scene border is drawn after the clip is cleared, so it is never cut off.
                g.SetColor(68, 19, 21);
                g.DrawRect2(viewX, viewY, viewWidth, viewHeight);
                int infoY = viewY + viewHeight + 4;
                if (mode_ == 0) {
                    // Mode 0 lists the entry at page_ with its horse and jockey. NUMBER_WIDE is
                    // read at page_ + 1, so the first entry shows number 1.
                    int[] entry = qlist1_[page_];
                    data.HorseData horse = (data.HorseData) apdat_.horseData_.ElementAt(entry[0]);
                    data.Character jockey = apdat_.characters_[entry[1]];
                    g.SetColor(60, 100, 200);
                    g.DrawString(MyFormBase.LF("10,,+1"), "馬" + main.AppData.NUMBER_WIDE[page_ + 1], box[MyFormBase.WNDRET_BOX_LEFT] + 20, infoY);
                    g.SetColor(30, 30, 30);
                    // TextLayout fits the horse's name into a 72-by-12 area ending 55 pixels
                    // before the right edge.
                    bririlin.unity.ui.TextLayout.Draw(MyFormBase.LF("10,,+1"), g, horse.name_, box[MyFormBase.WNDRET_BOX_RIGHT] - 55 - 72, infoY, 72.0f, 12.0f, g.GetColor(), 0, 34);
                    infoY += 18;
                    g.SetColor(60, 100, 200);
                    g.DrawString(MyFormBase.LF("10,,+1"), "騎手", box[MyFormBase.WNDRET_BOX_LEFT] + 20, infoY);
                    g.SetColor(30, 30, 30);
                    g.DrawString(MyFormBase.LF("10,,+1"), jockey.name_, box[MyFormBase.WNDRET_BOX_RIGHT] - 55 - 36, infoY, 2);
                    int checkY = (infoY - 18) + 1;
                    g.SetColor(60, 100, 200);
                    g.DrawString(MyFormBase.LF("10,,+1"), "出走", box[MyFormBase.WNDRET_BOX_RIGHT] - 20, checkY, 4);
                    checkY += 16;
                    g.SetColor(0, 0, 0);
                    g.DrawRect2((box[MyFormBase.WNDRET_BOX_RIGHT] - 20) - 24, checkY, 12.0f, 12.0f);
                    if (list1_[page_] == 1) {
                        apdat_.resCom_.DrawSeb(g, ((box[MyFormBase.WNDRET_BOX_RIGHT] - 20) - 24) + 1, checkY, 76);
                    }
                    // In mode 0, select_ 0 is the run check box and select_ 1 is the command row,
                    // where select2_ 0 highlights depart and 1 highlights decline all.
                    if (select_ == 0) {
                        apdat_.resCom_.DrawSeb(g, (box[MyFormBase.WNDRET_BOX_RIGHT] - 20) - 1, checkY + 6, 0);
                    }
                    surface.GameView.AddTouch(g, 3, (box[MyFormBase.WNDRET_BOX_RIGHT] - 20) - 24, checkY, 12, 12, 131072, bririlin.unity.surface.TouchOption.Create(4));
                    int footerY = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
                    for (int i = 0; i < 2; i++) {
                        int[] area = apdat_.GetEvenlyDivisionArea(box[MyFormBase.WNDRET_BOX_LEFT], box[MyFormBase.WNDRET_BOX_RIGHT], 0, i, 2);
                        string label = null;
                        if (i == 0) {
                            label = "出発する";
                        } else if (i == 1) {
                            label = "全馬辞退";
                        }
                        g.SetColor(30, 30, 30);
                        int[] command = DrawCommand(g, label, area[2], footerY, 2, select_ == 1 && select2_ == i, 5, select_ == 1 && select2_ == i);
                        bririlin.unity.surface.TouchOption touchOption = bririlin.unity.surface.TouchOption.Create().ExtendValues(851968 | i);
                        // Both commands send 131073 and tell themselves apart only by
                        // ExtendValues, 851968 combined with i.
                        surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3], 131073, touchOption);
                    }
                } else if (mode_ == 1) {
                    g.SetColor(60, 100, 200);
                    // The boarding count text shows only before frame 20, when the fade above
                    // begins.
                    if (frame_ < 20) {
                        g.DrawString(MyFormBase.LT("<0>頭 乗車中…", apdat_.candidacyVotes_.Length), 120.0f, infoY + 10, 2);
                    }
                    surface.GameView.AddTouch(2);
                } else if (mode_ == 2) {
                    g.SetColor(60, 100, 200);
                    // The destination text waits until frame 5, so it appears just after the scene
                    // starts.
                    if (frame_ >= 5) {
                        g.DrawString(MyFormBase.LT("<0>へ…", entry_.GetRaceTrack().name_), 120.0f, infoY + 10, 2);
                    }
                    surface.GameView.AddTouch(2);
                }
                // While value1_ is positive, a black fade covers the whole game area. The origin
                // is saved and reset to 0,0 so the rectangle covers the full screen, then restored
                // so later drawing keeps its offset.
                if (value1_ > 0) {
                    int fadeAlpha = bririlin.unity.graph.Graph.Easing(0, 255, 15, value1_, 0);
                    int originX = g.GetOriginX();
                    int originY = g.GetOriginY();
                    g.SetOrigin(0, 0);
                    g.SetRenderMode(1, fadeAlpha, 255 - fadeAlpha);
                    g.SetColor(0, 0, 0);
                    g.FillRect(0.0f, 0.0f, view_.GetGameWidth(), view_.GetGameHeight());
                    g.SetRenderMode();
                    g.SetOrigin(originX, originY);
                }
            } else {
                // Types not handled in this method are drawn by _draw4.
                _draw4(g);
            }
        }
    }
}
