/*
 * Draws one frame of several SubForm screens, chosen by type_: the horse command menu with its
 * training and item sub-modes, the mare list, the mare or bloodline detail page, and the mating
 * and foal-birth scenes; any other type falls through to _draw5. Inside the command screen mode_
 * picks the sub-menu (-1 command list, 0 training, 2 item) and value3_ acts as a phase (0 list, 1
 * animation, 2 result), read together with frame_ and the qlist1_ result table. Drawing is not
 * read-only: it advances frame_, horseWalkFrame_, list5_[0] and horseCommandClassShow_, so each
 * call also moves the animations on. Most branches also register their tap areas through
 * GameView.AddTouch while drawing.
 */
using bririlin.unity.ui;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.surface;
using bririlin.unity.graph;
using main;
using data;
using java.lang;
namespace form {
    public partial class SubForm {
        /// <summary>
        /// Renders the screen for the current type_ and returns right after the matching branch, so
        /// at most one screen is drawn per call. page_, select_ and list1_ must already describe
        /// the visible list, because the row index is always page_*5+select_.
        /// </summary>
        private void _draw4(Graphics g) {
            // In this branch pg/pn are the page indicator values passed to DrawWindow; in the
            // command list (mode_ -1) they show the horse's position in horseList_ instead of the
            // menu page.
            if (type_ == TYPE_HORSE_COMMAND) {
                string title= "競走馬の調教";
                if ( mode_!= -1 ) { title= horse_.name_; }
                int pg= page_;
                // Rounds up to whole pages of five rows: 12 entries give (12+4)/5 = 3 pages, 10
                // give 2, 0 give 0.
                int pn= (list1_.Length+5-1)/5;
                if ( mode_== -1 ) {
                    pg= horseList_.IndexOf(horse_);
                    pn= horseList_.Size();
                }
                int attrs= WNDFLAG_BOX;
                // During an animation or result phase (value3_ not 0) the window is drawn with the
                // no-arrow flag, so the page arrows vanish while the list cannot be used.
                if (value3_ != 0) attrs|= WNDFLAG_NONE_ARW;
                int[] posi= DrawWindow(g, 218, 170, title, 8, 24, 37, attrs, pg, pn);
                int basey= posi[WNDRET_BOX_LEFT]+10;
                int basey2= GetBoxHeaderY(posi[WNDRET_BOX_TOP]);
                TrainingData d= null;
                ItemData id= null;
                // Looks up the highlighted training or item for the header and the stat effect
                // previews. With page_ 1 and select_ 2 the entry is list1_[7]. If that slot is
                // past the end of list1_, d and id stay null and every later use checks for that.
                if ( page_*5+select_< list1_.Length) {
                    if ( mode_== 0 ) {
                        d= apdat_.trainingData_[list1_[page_*5+select_]];
                    }
                    if ( mode_== 2 ) {
                        id= apdat_.itemData_[list1_[page_*5+select_]];
                    }
                }
                basey= posi[WNDRET_BOX_LEFT]+10;
                basey2= GetBoxHeaderY(posi[WNDRET_BOX_TOP]);
                if ( mode_==-1 ) {
                    g.SetColor(  30,  30,  30 );
                    // The name and age are joined with a tab and handed to LT, which fills the <0>
                    // and <1> slots. The text is limited to the width up to x 165, where the first
                    // status label begins.
                    TextLayout.Draw(LF("10,,+1"), g, LT("<0> (<1>歳)", horse_.name_+"\t"+ horse_.age_) , 
                                    posi[WNDRET_BOX_LEFT], basey2, 
                                    165-posi[WNDRET_BOX_LEFT], 12, 
                                    g.GetColor(), 
                                    0, 34);
                    g.SetColor(155, 100, 200);
                    g.DrawString(HorseData.STATUSNAME[0], 165, basey2);
                    g.SetColor(  30,  30,  30 );
                    g.DrawString(
                        horse_.GetStatus(0), 
                        posi[WNDRET_BOX_RIGHT]-5, 
                        basey2, 4);
                }
                else if ( mode_==0 ) {
                    g.SetColor(155, 100, 200);
                    g.DrawString(HorseData.STATUSNAME[0], posi[WNDRET_BOX_LEFT]+10, basey2);
                    g.SetColor(  30,  30,  30 );
                    // In the list phase the header shows the current value of status 0 and, for
                    // the highlighted training, how much it would change. After that it shows
                    // qlist1_[0][0], the value stored for the result.
                    if (value3_ == 0) {
                        g.DrawString(LF(",+20"),
                                     horse_.GetStatus(0), 
                                     posi[WNDRET_BOX_LEFT]+30, basey2, 4);
                        if (d != null && d.energy_ != 0) {
                            g.SetColor(200, 0, 0);
                            g.DrawString(LF(",+20"),
                                         (d.energy_ <= 0 ? "+" : "-") + JMath.Abs(d.energy_),
                                         posi[WNDRET_BOX_LEFT]+30+5, basey2);
                        }
                        g.SetColor(155, 100, 200);
                        g.DrawString("費用", 
                                     posi[WNDRET_BOX_RIGHT]-10, basey2, 4);
                    }
                    else {
                        g.DrawString(LF(",+20"), 
                                     qlist1_[0][0], posi[WNDRET_BOX_LEFT]+30, basey2, 4);
                    }
                }
                else if ( mode_==2 ) {
                    g.SetColor(155, 100, 200);
                    // In the item sub-mode the header holds a prompt until an item is highlighted,
                    // then that item's description. After the list phase it shows the name of
                    // itemData_, the item in use.
                    if (value3_ == 0) {
                        if (id == null) {
                            g.DrawString("使用するアイテムを選びましょう", 120, basey2, 2);
                        }
                        else {
                            g.DrawString2(id.explain_ , 120, basey2, 2);
                        }
                    }
                    else {
                        g.DrawString(itemData_.name_ , 120, basey2, 2);
                    }
                }
                // The portrait box is cw 60 by ch 80 pixels at the box's top-left corner plus 8.
                // cx2/cy2 are the horse's foot anchor, near the bottom centre of that box.
                int cx= posi[WNDRET_BOX_LEFT]+8;
                int cy= posi[WNDRET_BOX_TOP]+8;
                int cw= 70-10*1;
                int ch= 60+20*1;
                int cx2= cx+cw/2+2;
                int cy2= cy+ch-8;
                int hfr= horseWalkFrame_;
                int alf= -1;
                int rot= 5;
                rot= 1;
                cx2= cx+cw/2-4;
                if (mode_ != -1) {
                    rot= 1;
                    cx2= cx+cw/2-4;
                    // alf stays -1 unless the highlighted training passes Check(2). When it does,
                    // it becomes 6 and goes to the overlay DrawHorse calls, which changes which
                    // sprite layer or variant is drawn below.
                    if (mode_ == 0) {
                        int menu= page_*5+select_;
                        if (menu < list1_.Length
                            && apdat_.trainingData_[list1_[menu]].Check(2)) {
                            alf= 6;
                        }
                    }
                }
                apdat_.resFarm_.DrawSeb(g, cx, cy, 16, 0);
                // Everything from here to the next ClearClip is cut to the inner portrait area, so
                // the scrolling background and the horse cannot spill over the frame.
                g.SetClip(cx+2, cy+2 , cw-4 , ch-4);
                
                // Scrolls the background by wrapping list5_[0] inside the 56-pixel inner width.
                // With list5_[0] 70 the offset is 70 % 56 = 14, so the strip starts 14 pixels
                // left. A second copy 120 pixels to the right fills the gap.
                int bgX= cx+2 -(list5_[0] % (cw-4)) ;
                apdat_.resFarm_.DrawSeb(g, bgX, cy, 28, 1);
                apdat_.resFarm_.DrawSeb(g, bgX +120, cy, 28, 1);
                if (value3_ == 0) {
                    // The scroll counter moves only on odd walk frames, so the background moves
                    // one pixel every second draw. The new value shows up on the next call, since
                    // bgX was worked out above.
                    if ((horseWalkFrame_ % 2) == 1) { list5_[0]++; }
                    int w= AppData.HORSE_PARAMS[3][1];
                    apdat_.DrawHorse(g, cx2, cy2, horse_, 0, apdat_.GetHorseFrame(0, hfr, rot));
                    // The overlay frame is rot times the frame count w plus a step that changes
                    // every 5 walk frames. With w 4, rot 1 and hfr 23 it is 4 + (23/5)%4 = 4.
                    apdat_.DrawHorse(g, cx2, cy2, horse_, 3, 
                                     rot*AppData.HORSE_PARAMS[3][1]+(hfr/5)%w, alf);
                    g.ClearClip();
                    DrawTripleCrown(g, cx+5, cy+1+11, horse_);
                    if (horse_.mating_) {
                        apdat_.resFarm_.DrawSeb(g, cx+cw/2, cy-5, 3);
                    } else if (horse_.healthState_ != 0) {
                        apdat_.DrawHealthState(g, cx+cw/2, cy+12, horse_);
                    }
                    // The counter goes up on every list-phase draw and the marker shows only while
                    // it is below 40, so it appears for a limited number of frames and then stays
                    // hidden until horseCommandClassShow_ is reset.
                    if ((++horseCommandClassShow_)<40) {
                        apdat_.resCom_.DrawSebAnchor(g, cx+cw/2, cy2-10, 94, 
                                                     horse_.grade_, 2);
                    }
                }
                else if ( mode_== 0 ) {
                    if (value3_ == 1) {
                        // Training animation phase. msx is the sprite set for this training,
                        // switched from 4 to 5 when the Check(2) variant (alf) is active.
                        int msx= training_.GetSeb();
                        int slf= 0;
                        if (alf != -1 && msx == 4) msx= 5;
                        int hwi= 1;
                        if (AppData.HORSE_PARAMS[msx][1] > 0) {
                            hwi= AppData.HORSE_PARAMS[msx][1]*AppData.HORSE_PARAMS[msx][0];
                        }
                        // Rounds 42 up to a whole number of animation loops, minus one, to get the
                        // last frame. With hwi 4 this is (42+3)/4*4-1 = 43; with hwi 1 it is 41.
                        // When frame_ reaches it, it is held there and switch1_ is raised to
                        // report that the animation has finished.
                        int lpf= (42+(hwi-1))/hwi*hwi -1;
                        if (msx == 4 || msx == 5) lpf+= AppData.HORSE_PARAMS[msx][0] * 0;
                        if (frame_ >= lpf) { frame_= lpf; switch1_= true; }
                        // Animation 7 uses a posture nudged 3 pixels right and 2 up, plus an extra
                        // sprite. That sprite flips frame every 6 frames until frame 36, then
                        // stays on frame 1, and is gone from frame 40.
                        if (training_.animation_ == 7) {
                            cy2-=2;
                            cx2+=3;
                            apdat_.DrawHorse(g, cx2, cy2, horse_, 0, apdat_.GetHorseFrame(0, frame_, 1));
                            apdat_.DrawHorse(g, cx2, cy2, horse_, msx, 3, alf, 0, slf);
                            int epf= 1;
                            if (frame_ < 36) { epf= (frame_/6)%2; }
                            if (frame_ < 40) {
                                apdat_.resFarm_.DrawSeb(g, cx2-9, cy2+5, 19, epf);
                            }
                        }
                        else {
                            apdat_.DrawHorse(g, cx2, cy2, horse_, 0, 
                                             apdat_.GetHorseFrame(0, frame_, rot));
                            apdat_.DrawHorse(g, cx2, cy2, horse_, msx, 
                                             apdat_.GetHorseFrame(msx, frame_, rot), 
                                             alf, 0, slf);
                        }
                        g.ClearClip();
                    }
                    else if (value3_ == 2) {
                        // Chooses the result overlay set: 2 by default, 21 for animation 7... no,
                        // for animation 8, and 9 when a big success happens with the Check(2)
                        // variant. The last rule wins over the other two.
                        int hrd= 2;
                        if (training_.animation_ == 8) hrd= 21;
                        if (alf != -1 && trainingBigBonus_) hrd= 9;
                        // Animation 7 without a big success keeps the shifted posture from the
                        // animation phase. cy2 is then moved 10 down, so the marker drawn below
                        // sits lower.
                        if ((training_.animation_ == 7) && !trainingBigBonus_) {
                            cy2-= 2;
                            cx2+= 3;
                            apdat_.DrawHorse(g, cx2, cy2, horse_, 0, 
                                             apdat_.GetHorseFrame(0, frame_, 1));
                            apdat_.DrawHorse(g, cx2, cy2, horse_, 6, 3);
                            cy2+= 10;
                        }
                        else {
                            apdat_.DrawHorse(g, cx2, cy2, horse_, 0, 
                                             apdat_.GetHorseFrame(0, frame_, rot));
                            apdat_.DrawHorse(g, cx2, cy2, horse_, hrd, 
                                             apdat_.GetHorseFrame(hrd, frame_, rot), alf);
                        }
                        g.ClearClip();
                        // The big-success marker (frame 1) is shown only without the Check(2)
                        // variant. The frame-2 marker uses the same test as the "失敗…" failure text
                        // further down: no positive value2_ and a cost that is not negative.
                        if (trainingBigBonus_) {
                            if (alf == -1) {
                                apdat_.resCom_.DrawSeb(
                                                   g, cx2+13, 
                                                   cy2-Graph.Easing(20, 26, 5, frame_-5, 25), 87, 1);
                            }
                        }
                        else if (d != null && value2_ <= 0 && d.cost_ >= 0) {
                            apdat_.resCom_.DrawSeb(
                                               g, cx2+13, 
                                               cy2-Graph.Easing(20, 26, 5, frame_-5, 25), 87, 2);
                        }
                    }
                }
                else if ( mode_== 2 ) {
                    // value1_ 0 is the case where the item has no effect. It chooses sprite 9 over
                    // 12 for the closing effect and, in the result phase, the "効果がありません…" line
                    // instead of the list of changes.
                    bool nitem= (value1_ == 0);
                    if (value3_ == 1) {
                        apdat_.DrawHorse(g, cx2, cy2, horse_, 0, 
                                         apdat_.GetHorseFrame(0, loopCounter_, rot));
                        apdat_.DrawHorse(g, cx2, cy2, horse_, 2, 
                                         apdat_.GetHorseFrame(2, loopCounter_, rot));
                        g.ClearClip();
                        cx2= cx+cw/2;
                        cy2-= 15;
                        // The item icon eases down over the horse until frame 39. The empty branch
                        // leaves it out on frames 31 and 35, where (frame_-27)%4 is 0, which makes
                        // it flicker just before it disappears.
                        if (0<=frame_ && frame_ <= 39) {
                            if (frame_ >= 29 && (frame_-29+2)%4==0 && frame_ < 38) {

                            }
                            else {
                                apdat_.DrawIcon(g, cx2-8, 
                                                   cy2+Graph.Easing(-50, 0, 30, frame_, 9)-8 , 
                                                   itemData_.GetIcon());
                            }
                        }
                        // From frame 42 the closing effect plays once. ClampMax holds it on its
                        // last frame (GetMaxFrame()-1) rather than letting it run past the end.
                        if (42 <= frame_) {
                            int ft= frame_-42;
                            if (nitem) {
                            apdat_.resFarm_.DrawSeb(g, cx2, cy2 -4 + 12, 9, 
                                                    AppData.ClampMax(ft, apdat_.resFarm_.seb[9].GetMaxFrame() -1) );
                            } else {
                            apdat_.resFarm_.DrawSeb(g, cx2, cy2, 12, 
                                                    AppData.ClampMax(ft, apdat_.resFarm_.seb[12].GetMaxFrame() -1) );
                            }
                        }
                    }
                    else if (value3_ == 2) {
                        apdat_.DrawHorse(g, cx2, cy2, horse_, 0, 
                                         apdat_.GetHorseFrame(0, loopCounter_, rot));
                        apdat_.DrawHorse(g, cx2, cy2, horse_, 2, 
                                         apdat_.GetHorseFrame(2, loopCounter_, rot));
                        g.ClearClip();
                    }
                }
                // The walk counter advances only in the list phase. Any other phase sets it back
                // to 0, so going back to the list starts the walk cycle again.
                if (value3_ == 0) {
                    horseWalkFrame_++;
                } else {
                    horseWalkFrame_ = 0;
                }
                g.ClearClip();
                // The right-hand column starts 10 pixels right of the portrait box. In the item
                // mode the text moves 13 more pixels to leave room for the item icon at basex-20,
                // while basex2 keeps the column's left edge.
                basey2= posi[WNDRET_BOX_TOP]+9;
                int basex= cx+cw+10;
                int basex2= basex;
                if (mode_ == 2) basex+= 13;
                if ( value3_ == 0 ) {
                    int curx= 0;
                    int cury= 0;
                    int pageTop = page_*5;
                    // Always lays out five rows of 16 pixels. Rows beyond the end of list1_ get
                    // only a tap area, so the grid of taps is the same on a short last page. The
                    // tap id puts the row number into the low bits of 0x20000.
                    for (int l = 0; l < 5; l++) {
                        int index = pageTop + l;
                        int cl= 
                                l != select_? 
                            bririlin.unity.ui.Graphics.GetColorOfRGB(  30,  30,  30 ):
                            AppData.COLOR_SELECT_TEXT;
                        // The selected row gets a filled background and the reverse text colour.
                        // Its position is saved in curx/cury for the cursor drawn after the loop.
                        if (l==select_) {
                            g.SetColor( AppData.COLOR_SELECT_BG );
                            g.FillRectPoint(
                                basex-1, basey2-1 , 
                                posi[WNDRET_BOX_RIGHT]-10 +1, 
                                basey2+12+1);
                            curx= posi[WNDRET_BOX_RIGHT]-20;
                            cury= basey2;
                        }
                        if ( index< list1_.Length ) {
                            if ( mode_==-1 ) {
                                int command= list1_[index];
                                string s= SPTRAINNAMES[command];
                                // Command 2 adds the horse item stock to its label and is greyed
                                // when the stock is 0. It is greyed, not hidden, so the row can
                                // still be tapped.
                                if (command == 2) {
                                    int cost= apdat_.GetHorseItemStock();
                                    if (apdat_.GetHorseItemStock() == 0) {
                                        cl = bririlin.unity.ui.Graphics.GetColorOfRGB(128, 128, 128);
                                    }
                                    s= LT(s)+LT("",cost);
                                }
                                else if (command == 0) {
                                    if (horse_.healthState_!=0) s= "診察を受ける";
                                }
                                else if (command == 4) {
                                    // When save slot 19 holds anything but -1, the race command
                                    // shows the fixed voting label. Otherwise it shows how many
                                    // races this horse can enter, greyed when that is zero.
                                    if (apdat_.save_.ints[19]!=-1) {
                                        s= "出馬投票";
                                    }
                                    else {
                                        int[] bid= apdat_.GetEntryList(horse_);
                                        if (bid.Length==0) {
                                            cl= bririlin.unity.ui.Graphics.GetColorOfRGB(128, 128, 128);
                                        }
                                        s= LT(s)+("("+bid.Length+")");
                                    }
                                }
                                else if (command == 1) {
                                    // Command 1 is greyed when no entry in abilityData_ has state
                                    // 2.
                                    int avl= 0;
                                    for (int i = 0; i < apdat_.abilityData_.Length; i++) {
                                        if (apdat_.abilityData_[i].state_ == 2) avl++;
                                    }
                                    if (avl==0) {
                                        cl= bririlin.unity.ui.Graphics.GetColorOfRGB(128, 128, 128);
                                    }
                                }
                                g.SetColor( cl );
                                g.DrawString( LF("10,,+1"), s, basex, basey2);
                                surface.GameView.AddTouch(g, 10, basex-1, basey2-1, 
                                                          posi[WNDRET_BOX_RIGHT]
                                                          -10-basex+2, 14, 0x20000|l); 
                            }
                            else if (mode_ == 0) {
                                TrainingData t= apdat_.trainingData_[list1_[index]];
                                // A training is greyed when it would take status 0 below zero.
                                // With status 20 and energy_ 30 the result is -10, so the row goes
                                // grey.
                                if (horse_.GetStatus(0) - t.energy_ < 0) {
                                    cl = bririlin.unity.ui.Graphics.GetColorOfRGB(128, 128, 128);
                                }
                                g.SetColor(cl);
                                g.DrawString(LF("10,,+1"), t.name_, basex, basey2);
                                // costType_ 0 is charged in money and turns red when CheckMoney
                                // fails. Any other cost type is drawn as an icon and a number
                                // image, checked against save slot 17, and uses image set 1 when
                                // that slot holds less than the cost.
                                if ( t.costType_ == 0 ) {
                                    if ( ! apdat_.CheckMoney(t.cost_) ) {
                                        cl= bririlin.unity.ui.Graphics.GetColorOfRGB(255, 0, 0);
                                    }
                                    g.SetColor(cl);
                                    g.DrawString(LF("10,,+1"), 
                                                 YEN(t.cost_), 
                                                 posi[WNDRET_BOX_RIGHT]-10, basey2, 4);
                                }
                                else {
                                    apdat_.resCom_.DrawSebAnchor(g, posi[WNDRET_BOX_RIGHT]-10-25,
                                                                 basey2-2, 26, 2, 4);
                                    int im= 0;
                                    if (apdat_.save_.ints[17] < t.cost_) {
                                        im= 1;
                                    }
                                    apdat_.DrawNumImage(g, im,
                                                        t.cost_, 
                                                        posi[WNDRET_BOX_RIGHT]-10, basey2, 0, 4);
                                }
                                surface.GameView.AddTouch(g, 10, basex-1, basey2-1, 
                                                          posi[WNDRET_BOX_RIGHT]-10-basex+2, 
                                                          14, 0x20000|l, 
                                                          TouchOption.Create(0x10));
                            }
                            else if (mode_ == 2) {
                                ItemData ite= apdat_.itemData_[list1_[index]];
                                // Items with no stock left are greyed but still listed. Each row
                                // shows the icon, name, the effect rank for this horse and the
                                // count right-aligned.
                                if (ite.stock_ <= 0) {
                                    cl= bririlin.unity.ui.Graphics.GetColorOfRGB(128, 128, 128);
                                }
                                apdat_.DrawIcon(g, basex-20, basey2-2, ite.GetIcon());
                                g.SetColor(cl);
                                g.DrawString(LF("10,,+1"), ite.name_, basex, basey2);
                                int rankNum = horse_.GetItemUseEffectRank(ite);
                                g.DrawString(LF("10,,+1"), 
                                             HorseData.ITEMUSEEFF_RANK_NAMES[rankNum],
                                             posi[WNDRET_BOX_RIGHT]-38,
                                             basey2, 4);
                                g.DrawString(LF("10,,+1"), 
                                             LT("<0>個", ite.stock_), 
                                             posi[WNDRET_BOX_RIGHT]-10,
                                             basey2, 4);
                                surface.GameView.AddTouch(g, 10, basex-1, basey2-1, 
                                                          posi[WNDRET_BOX_RIGHT]-10-basex+2, 14, 0x20000|l, TouchOption.Create(0x10));
                            }
                        } else {
                            surface.GameView.AddTouch(g, 10, basex-1, basey2-1, posi[WNDRET_BOX_RIGHT]-10-basex+2, 14, 0x20000|l); 
                        }
                        basey2+= 16; 
                    }
                    // The cursor is drawn only while this form is on top, so an open child form
                    // hides it. It is drawn at the position saved for the selected row.
                    if (apdat_.IsTopForm(this)) {
                        apdat_.resCom_.seb[0].Draw(g, curx+20, cury-2+6, apdat_.resCom_.img, -1);
                    }
                }
                else if ( mode_== 0 ) {
                    if (value3_ == 1 || value3_ == 2) {
                        // scx is the centre of the right column, between basex and the box's right
                        // edge minus 10. The phase labels below are centred there with anchor 2.
                        int scx= basex+(posi[WNDRET_BOX_RIGHT]-10-basex)/2;
                        string iname= LT("<0>中", training_.name_);
                        g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(155, 100, 200));
                        g.DrawString(iname, scx, basey2 +20, 2);
                        // For the first 40 frames a progress graphic is drawn. Its fill is
                        // frame_*1000/30 parts of 1000, so frame 15 gives 500.
                        if (value3_ == 1 && frame_ < 40) {
                            apdat_.resFarm_.DrawSeb(g, scx-40, basey2 +26, 6, 12);
                            apdat_.DrawSeb(g, scx-40, basey2 +26, 
                                           apdat_.resFarm_.seb[6], apdat_.resFarm_.img,13, 
                                           frame_* 1000/30, 1000);
                        }
                    }
                    // The result word rises into a 12-pixel clipped row. At frame 43 frd is 0, so
                    // it sits 12 pixels down and cannot be seen; by frame 55 it has reached the
                    // row. In phase 2 it is drawn in place at once.
                    if (value3_ == 2 || (value3_ == 1 && frame_ >= 43)) {
                        int bry= basey2+26;
                        if (value3_ == 1) {
                            int frd= frame_-42-1;
                            bry+= 12-AppData.ClampMax(frd, 12);
                        }
                        g.SetClip(0, basey2+26, 240, 12);
                        int scx= basex+(posi[WNDRET_BOX_RIGHT]-10-basex)/2;
                        // A negative cost means the training pays, so the amount is shown as
                        // income with its sign reversed. Otherwise the word shows a big success, a
                        // failure (no positive value2_) or plain completion.
                        if ( training_.cost_ < 0 ) {
                            g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(  30,  30,  30 ));
                            g.DrawString("報酬 "+YEN(-training_.cost_), scx, bry, 2);
                        }
                        else {
                            if (trainingBigBonus_) {
                                g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0,0,255 ));
                                g.DrawString("大成功!!", scx, bry, 2);
                            }
                            else if (value2_ <= 0 && training_.cost_ >= 0) {
                                g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(  30,  30,  30 ));
                                g.DrawString("失敗…", scx, bry, 2);
                            }
                            else {
                                g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(  30,  30,  30 ));
                                g.DrawString("完了", scx, bry, 2);
                            }
                        }
                        g.ClearClip();
                    }
                    // A tap area with id 3 is registered in every training phase except the list,
                    // which returns its own row taps.
                    surface.GameView.AddTouch(3);
                }
                else if ( mode_== 2 ) {
                    bool nitem= (value1_ == 0);
                    if (value3_ == 2) {
                        int miy= cy+ch-12;
                        if (nitem) {
                            int tx= basex2+(posi[WNDRET_BOX_RIGHT]-10-basex2)/2;
                            if (frame_>30) {
                                g.SetColor(30,  30,  30);
                                g.DrawString("効果がありません…", tx, miy, 2);
                            }
                        }
                        else {
                            // Item result rows begin 13 frames into the phase. The loop walks
                            // ary1_ backwards while miy goes up 18 pixels per entry, so the first
                            // effect ends up on top and the last one just above the bottom of the
                            // portrait.
                            int ftr= frame_-13;
                            int obx= basex2;
                            for (int i = ary1_.Size()-1; 0 <= i; i--) {
                                int[] item = (int[]) ary1_.ElementAt(i);
                                int itemType= item[0];
                                int itemVal= item[1];
                                // EFFIDSTATUS maps an effect type to a status id, with -1 meaning
                                // none. mbhe is true when that status counts as better when lower,
                                // which reverses the red/blue colouring below.
                                int hdid= ItemData.EFFIDSTATUS[itemType];
                                bool mbhe= false;
                                if (hdid != -1) mbhe= HorseData.STATUSPARAMS[hdid][0]==1;
                                basex= obx;
                                string tit= string.Empty;
                                // Effects on status 12 take their label from the horse's current
                                // health state, not from a fixed status name.
                                if (hdid == 12) { tit= HorseData.HEALTHNAMES[horse_.healthState_]; }
                                else if (hdid != -1) { tit= HorseData.STATUSNAME[hdid]; }
                                int icon= HorseData.GetStatusIcon(hdid);
                                if (icon != -1) {
                                    apdat_.resCom_.DrawSeb(g, basex, miy-1, 14, icon);
                                }
                                basex+= 20;
                                g.SetColor(155, 100, 200);
                                if (icon != -1) {
                                    g.DrawString(tit , basex, miy); 
                                }
                                else {
                                    g.DrawString(tit , basex+24, miy, 4); 
                                }
                                basex+= 24;
                                int valueX= basex;
                                int anchor= 1;
                                int rbt= 26;
                                // After ftr passes rbt (26), the new value is drawn inside the
                                // row's 12-pixel clip at rby, eased from 12 below the row up to
                                // the row over 12 frames, so it slides into view.
                                int rby= miy + Graph.Easing(12, 0, 12, ftr-rbt, 0);
                                if (hdid == 10) {
                                    basex+= 10;
                                    valueX= basex;
                                    anchor= 1;
                                    if (rbt < ftr) {
                                        g.ClipRect(0, miy, 240, 12, true);
                                        apdat_.DrawCondition(g, basex, rby , horse_);
                                        basex+= 14;
                                        g.SetColor(30, 30, 30);
                                        g.PopClip();
                                    }
                                }
                                else if (hdid == 12) {
                                    // Status 12 gets a 40-pixel gauge filled from qlist1_[12][0].
                                    // The number qlist1_[12][2] is drawn right-aligned after the
                                    // gauge.
                                    int gaugeWidth= 40;
                                    basex+= 5;
                                    apdat_.DrawStatusGauge(g, basex, miy, gaugeWidth, qlist1_[hdid][0], hdid, horse_);
                                    basex+= gaugeWidth+18+5;
                                    valueX= basex;
                                    anchor= 4;
                                    if (rbt < ftr) {
                                        g.ClipRect(0, miy, 240, 12, true);
                                        g.SetColor(30, 30, 30);
                                        g.DrawString(JString.ValueOf(qlist1_[hdid][2]), basex, rby, 4);
                                        g.PopClip();
                                    }
                                }
                                else if (hdid != -1) {
                                    basex+= 10;
                                    valueX= basex;
                                    anchor= 1;
                                    if (rbt < ftr) {
                                        g.ClipRect(0, miy, 240, 12, true);
                                        // STATUSPARAMS column 3 marks statuses shown as a rank
                                        // sprite and column 2 those shown as a compatibility
                                        // sprite. Any other status is drawn as plain digits.
                                        if (HorseData.STATUSPARAMS[hdid][3] == 1) {
                                            int rnk= HorseData.GetStatusRank(hdid, qlist1_[hdid][2]);
                                            apdat_.resCom_.DrawSeb(g, basex, rby, 98, rnk);
                                        }
                                        else if (HorseData.STATUSPARAMS[hdid][2] == 1) {
                                            int cmp= HorseData.GetStatusCompati(hdid, qlist1_[hdid][2]);
                                            apdat_.resCom_.DrawSeb(g, basex, rby-1, 43, cmp);
                                        }
                                        else {
                                            g.SetColor(30, 30, 30);
                                            g.DrawString(qlist1_[hdid][2] , basex, rby);
                                        }
                                        g.PopClip();
                                    }
                                }
                                if (ftr >= 0) {
                                    // The signed change blinks: shown for ftr 0–9, hidden 10–20,
                                    // shown 21–39, then gone. A change is red when it makes the
                                    // status worse (a rise for lower-is-better statuses, a drop
                                    // for the others) and blue otherwise, so 0 shows as a blue
                                    // "+0".
                                    if (ftr < 10 || (20 < ftr && ftr < 40)) {
                                        tit= JString.ValueOf(itemVal);
                                        if (itemVal >= 0) tit= "+"+tit;
                                        if ( (! mbhe && itemVal < 0) || (mbhe && itemVal > 0) ) {
                                            g.SetColor(255, 0, 0);    
                                        }
                                        else {
                                            g.SetColor(0, 0, 255);
                                        }
                                        g.DrawString(tit, valueX, miy, anchor);
                                    }
                                }
                                miy-= 18;
                            }
                        }
                    }
                    surface.GameView.AddTouch(3);
                }
                // The bottom panel lists MAIN_STATUS in two columns of the area left of mbox, 16
                // pixels per row. Entry 3 goes in column 1, row 1, at basey+16.
                basex= posi[WNDRET_BOX_LEFT]+3;
                basey= GetBoxFooterY(posi[WNDRET_BOX_BOTTOM]);
                int mbox= posi[WNDRET_BOX_RIGHT]-110;
                for (int i= 0; i < HorseData.MAIN_STATUS.Length; i++) {
                    int[] area = apdat_.GetEvenlyDivisionArea(posi[WNDRET_BOX_LEFT], mbox, 20, ( i%2 ), 2);
                    int rowY = basey + (i/2 )*( 10+6);
                    int statusId = HorseData.MAIN_STATUS[i];
                    bool lowerBetter = HorseData.STATUSPARAMS[statusId][0] == 1;
                    g.SetColor(155, 100, 200);
                    g.DrawString(LF("10,,+1"), HorseData.STATUSNAME[statusId], area[0], rowY);
                    if (value3_ == 0) {
                        apdat_.DrawNumImage(g, 0, horse_.GetStatus(statusId), area[1], rowY, 0, 4);
                        // A marker appears under the value when the raw status_ has reached
                        // GetStatusMax. It compares status_ and not the GetStatus value drawn
                        // above it.
                        if ( horse_.status_[statusId] >= horse_.GetStatusMax(statusId) ) {
                            apdat_.resFarm_.DrawSebAnchor(g, area[1], rowY+10, 18, 0, 4);
                        }
                        // For the highlighted training, GetEffectSebFrameStatus returns a sprite
                        // id and frame pair for this status, or null when the training leaves it
                        // alone.
                        if (d != null) {
                            int[] effect= d.GetEffectSebFrameStatus(statusId);
                            if (effect != null) {
                                apdat_.resCom_.DrawSeb(g, area[1]+3, rowY, effect[0], effect[1]);
                            }
                        }
                    }
                    else if (value3_ == 2) {
                        // In the result phase qlist1_[statusId] holds the change at [1], the value
                        // for an unchanged status at [0] and the value to slide in at [2]. The
                        // delta blinks on the same ftr schedule as the item rows.
                        int diff = qlist1_[statusId][1];
                        int ftr= frame_-13;
                        if (ftr >= 0) {
                            if (ftr < 10 || (20 < ftr && ftr < 40)) {
                                if (diff < 0) {
                                    if ( ! lowerBetter ) { g.SetColor(255, 0, 0); }
                                     else { g.SetColor(0, 0, 255); }
                                    g.DrawString(JString.ValueOf(diff), area[1], rowY, 4);
                                } else if (diff > 0) {
                                    if ( ! lowerBetter ) { g.SetColor(0, 0, 255); }
                                     else { g.SetColor(255, 0, 0); }
                                    g.DrawString("+"+diff, area[1], rowY, 4);
                                }
                            }
                            // An unchanged status shows its value once the blink is over (ftr 40).
                            // A changed one starts sliding its new value up into a clipped
                            // 12-pixel row from ftr 27.
                            if (diff == 0) {
                                if (39 < ftr) {
                                    apdat_.DrawNumImage(g, 0, qlist1_[statusId][0], area[1], rowY, 0, 4);
                                }
                            }
                            else {
                                if (26 < (ftr)) {
                                    g.ClipRect(0, rowY, 240, 12, true);
                                    g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
                                    int numSeb= 0;
                                    // Number image set 0 is used for an improvement and 25 for a
                                    // decline, judged by the same lower-is-better rule as the
                                    // delta colours. diff is never 0 in this branch.
                                    if ((!lowerBetter && diff > 0) || (lowerBetter && diff < 0)) {
                                        numSeb= 0;
                                    } else if ((!lowerBetter && diff < 0) || (lowerBetter && diff > 0)) {
                                        numSeb= 25;
                                    }
                                    apdat_.DrawNumImage(
                                        g, numSeb, qlist1_[statusId][2], 
                                        area[1], rowY + Graph.Easing(12, 0, 12, ftr-26, 0),
                                        0, 4);
                                    g.PopClip();
                                }
                            }
                        }
                    }
                }
                basex= mbox+20;
                int fatigueY= basey;
                int fatigueId= 1;
                g.SetColor(155, 100, 200);
                g.DrawString(LF("10,,+1"), HorseData.STATUSNAME[fatigueId], basex, fatigueY);
                int fatigue= horse_.GetStatus(fatigueId);
                // Outside the list phase the gauge shows the stored result value qlist1_[1][0],
                // not the live status, so it holds still during the animation.
                if (value3_ > 0) fatigue= qlist1_[fatigueId][0];
                apdat_.DrawStatusGauge(g, basex, fatigueY+16, posi[WNDRET_BOX_RIGHT]-6-basex, fatigue, fatigueId, horse_);
                if (value3_ == 0) {
                    if (d != null) {
                        int[] effect= d.GetEffectSebFrameStatus(fatigueId);
                        if (effect != null) {
                            apdat_.resCom_.DrawSeb(g, posi[WNDRET_BOX_RIGHT]-17, fatigueY, effect[0], effect[1]);
                        }
                    }
                }
                else if (value3_ == 2) {
                    int diff= qlist1_[fatigueId][1];
                    int ftr= frame_-13;
                    if (ftr >= 0) {
                        // The fatigue delta blinks on the same schedule as the main statuses but
                        // with fixed colours: blue for a drop and red for a rise, with no
                        // STATUSPARAMS lookup.
                        if (ftr < 10 || (20 < ftr && ftr < 40)) {
                            if (diff < 0) {
                                g.SetColor(0, 0, 255);
                                g.DrawString(JString.ValueOf(diff), posi[WNDRET_BOX_RIGHT]-19, fatigueY);
                            } else if (diff > 0) {
                                g.SetColor(255, 0, 0);
                                g.DrawString("+"+diff, posi[WNDRET_BOX_RIGHT]-19, fatigueY);
                            }
                        }
                    }
                }
                if ( value3_ == 2 ) {
                    if (frame_ > 17) {
                        int ptx = frame_-13-4;
                        // From frame 18 the continue marker at the window's bottom-right blinks in
                        // 12-frame steps. Frame 18 gives ptx 1, 1/12%2 is 0, so it is shown; frame
                        // 30 gives ptx 13 and it is hidden.
                        if (ptx / 12 % 2 == 0) {
                            apdat_.resCom_.DrawSeb(g, posi[WNDRET_RIGHT]-12,
                                                   posi[WNDRET_BOTTOM]-8, 5, 2);
                        }
                    }
                }

                return;
            }
            if (type_ == TYPE_MATE_MARE_LIST) {
                {
                    // The tab index and tab count fill the window's page indicator. tabs_[tab_]
                    // picks the list page handed to DrawHorseList, which shows five rows.
                    int[] posi= DrawWindow(g, 218, 186, "牝馬の選択", 8, 24, 21, 
                                           WNDFLAG_BOX, tab_, tabs_.Length);
                    int basex= posi[WNDRET_BOX_LEFT]+10;
                    int basey= GetBoxHeaderY(posi[WNDRET_BOX_TOP]);
                    int pageId= tabs_[tab_];
                    basey= GetBoxHeaderY(posi[WNDRET_BOX_TOP]);
                    DrawHorseList(g, posi, pageId, 5);
                    basey= posi[WNDRET_BOX_BOTTOM]-21;
                    g.SetColor(AppData.COLOR_RULED_LINE);
                    g.DrawLine(posi[WNDRET_BOX_LEFT]+2, basey, posi[WNDRET_BOX_RIGHT]-3, basey, 1);
                    basey+= 4;
                    HorseData s= null;
                    // select_ indexes list1_ directly here, with no page offset. The matching
                    // horse from horseData_ has its factors shown in a strip above the footer,
                    // with the width split evenly per factor.
                    if ( select_ < list1_.Length ) {
                        s= (HorseData) apdat_.horseData_.ElementAt(list1_[select_]);
                    }
                    if (s != null) {
                        for (int i = 0; i < s.factors_.Length; i++) {
                            int[] area = apdat_.GetEvenlyDivisionArea(posi[WNDRET_BOX_LEFT]+5, posi[WNDRET_BOX_RIGHT]-5, 10, i, s.factors_.Length);
                            apdat_.DrawFactor(g, area[0], basey, s.factors_[i][0], s.factors_[i][1], 1);
                            g.SetColor(155, 100, 200);
                            g.DrawString2(LF("10,,+1"), BloodData.GetFactorFullExplain(s.factors_[i][0], s.factors_[i][1]), area[0] + 20, basey);
                        }
                    }
                    basey= GetBoxFooterY(posi[WNDRET_BOX_BOTTOM]);
                    g.SetColor(155, 100, 200);
                    // The footer title fits into the space left of the 110-pixel slot area at the
                    // right.
                    TextLayout.Draw(LF("10,,+1"), g, LT("<0>の因子", horse_.name_), 
                                    posi[WNDRET_BOX_LEFT]+5, basey+1 , 
                                    posi[WNDRET_BOX_RIGHT]-110-(posi[WNDRET_BOX_LEFT]+5)-5, 12, 
                                    g.GetColor(), 0, 32);
                    // Five 20-pixel slots step 19 pixels to the left of the box's right edge: k 4
                    // sits on the edge and k 0 is 76 pixels left of it. Only slot 0 draws a left
                    // edge and only slot 4 draws a full right edge, so neighbours share one line.
                    for (int k = 0; k < 5; k++) {
                        int cx = posi[WNDRET_BOX_RIGHT]-(5-k-1) * 19;
                        int cy = basey + 7;
                        g.SetRenderMode(1, 128, 128);
                        g.SetColor(0, 0, 255);
                        int left = cx - 10;
                        int top = cy - 10;
                        int right = cx + 10;
                        int bottom = cy + 10;
                        if (k == 0) { g.DrawLine(left, top + 1, left, bottom - 2, 1f); }
                        g.DrawLine(left, top, right - 2, top, 1f);
                        g.DrawLine(left, bottom - 1, right - 2, bottom - 1, 1f);
                        if (k == 4) { g.DrawLine(right - 1, top, right - 1, bottom - 1, 1f); }
                        else { g.DrawLine(right - 1, top + 1, right - 1, bottom - 2, 1f); }
                        g.SetRenderMode();
                        // A slot gets an icon only when the horse has a factor there and its first
                        // value is not -1. Empty slots show just the frame.
                        if (k < horse_.factors_.Length && horse_.factors_[k][0] != -1) {
                            apdat_.DrawFactor(g, cx, cy, horse_.factors_[k][0], horse_.factors_[k][1], 34);
                        }
                    }
                }
                return;
            }
            if (type_ == TYPE_MATE_MARE || type_ == TYPE_RESEARCH_PETIGREE) {
                {
                    int fsx= 223;
                    int fsy= 168;
                    string ft= "牝馬の選択";
                    // The research screen uses a taller window (186) with its own title. Both
                    // screens page through list1_ with page_, one horse per page.
                    if ( type_ == TYPE_RESEARCH_PETIGREE ) {
                        fsx= 223;
                        fsy= 186;
                        ft= "研究する血統馬の選択";
                    }
                    int[] posi= DrawWindow(g, fsx, fsy, ft, 
                                           8, 8, 21, WNDFLAG_BOX,
                                           page_, list1_.Length);
                    int basex= posi[WNDRET_BOX_LEFT]+10;
                    int basey= GetBoxHeaderY(posi[WNDRET_BOX_TOP]);
                    // Every value on this page comes from the horse in list1_[page_] and its
                    // bloodline entry from bloodData_ by blood_.
                    HorseData m= (HorseData) apdat_.horseData_.ElementAt(list1_[ page_]);
                    BloodData b= apdat_.bloodData_[m.blood_];
                    basey= GetBoxHeaderY(posi[WNDRET_BOX_TOP]);
                    basey= posi[WNDRET_BOX_TOP]+9;
                    int stepY= 18;
                    basey= posi[WNDRET_BOX_TOP]+10;
                    int boxx= posi[WNDRET_BOX_LEFT]+2;
                    int boxy= posi[WNDRET_BOX_TOP]+2;
                    int boxw= 110;
                    int boxh= 110;
                    int paddingh= 18;
                    int curx= boxx+boxw;
                    // The portrait box is 110 square, less 18 pixels at the top, so the clip is 92
                    // high. The background is drawn 18 pixels higher so its top strip is cut off.
                    g.SetClip(boxx, boxy, boxw, boxh-paddingh);
                    apdat_.resCom_.DrawSeb(g, boxx, boxy-paddingh, 27);
                    boxh-= paddingh;
                    int frame= 1;
                    apdat_.DrawHorse(g, boxx+boxw/2-5, boxy+boxh-5, m, 0, frame);
                    apdat_.DrawHorse(g, boxx+boxw/2-5, boxy+boxh-5, m, 2, 
                                     apdat_.GetHorseFrame(2, loopCounter_, frame));
                    g.ClearClip();
                    int boty= posi[WNDRET_BOX_BOTTOM]-3;
                    // The research page lifts the divider's bottom end by 18 pixels to leave room
                    // for the bloodline text above the footer.
                    if (type_ == TYPE_RESEARCH_PETIGREE) {
                        boty-= 18;
                    }
                    g.SetColor(AppData.COLOR_RULED_LINE);
                    g.DrawLine(posi[WNDRET_BOX_LEFT]+2, boxy+boxh,
                               posi[WNDRET_BOX_RIGHT]-3, boxy+boxh, 1);
                    g.DrawLine(boxx+boxw, posi[WNDRET_BOX_TOP]+2,
                               boxx+boxw, boxy+boxh-1, 1);
                    apdat_.resCom_.DrawSeb(g, posi[WNDRET_BOX_LEFT], posi[WNDRET_BOX_TOP], 2, 4);
                    basex= curx+10;
                    basey= boxy +6;
                    g.SetColor(  30,  30,  30 );
                    if ( type_ == TYPE_MATE_MARE ) {
                        g.DrawString(LT("<0> 牝馬", b.name_), basex, basey);
                    }
                    else {
                        g.DrawString(b.name_, basex, basey);
                    }
                    // Track status icons are right-aligned: the last one sits at right-22 and each
                    // earlier one 16 pixels further left. With three statuses the first lands at
                    // right-54. The compatibility sprite frame is 4 plus GetStatusCompati.
                    for (int i = 0; i < HorseData.TRACK_STATUS.Length; i++) {
                        int statusId = HorseData.TRACK_STATUS[i];
                        int iconX= posi[WNDRET_BOX_RIGHT]-5-17
                            -(HorseData.TRACK_STATUS.Length-i-1)*16;
                        int icon = HorseData.GetStatusIcon(statusId);
                        if (icon != -1) {
                            apdat_.resCom_.DrawSeb(g, iconX, basey-1, 14, icon);
                        }
                        apdat_.resCom_.DrawSeb(g, iconX, basey-2, 43, 4 + m.GetStatusCompati(statusId));
                    }
                    basey+= stepY;
                    g.SetColor(  155,  100,  200 );
                    g.DrawString("技能", basex, basey);
                    int stepX= 20;
                    // One skill icon is drawn per level held in status 15, 20 pixels apart and
                    // right-aligned. Level 0 draws none.
                    int lev= m.GetStatus(15); 
                    for (int i = 0; i < lev; i++) {
                        int iconX= posi[WNDRET_BOX_RIGHT]-5-18-(lev-1-i)*stepX;
                        apdat_.DrawAbilityIcon(g, iconX, basey+1, null, false);
                    }
                    basey= boxy+boxh +7;
                    basex= posi[WNDRET_BOX_LEFT]+10;
                    int x= basex;
                    int y= basey;
                    // The lower area has three columns 55 pixels apart: ranks of the main
                    // statuses' maximums, ranks of the sub statuses, then the factors. Each factor
                    // takes two 18-pixel rows, its name and then its explanation.
                    for (int i = 0; i < HorseData.MAIN_STATUS.Length; i++) {
                        int statusId= HorseData.MAIN_STATUS[i];
                        y= basey+i*stepY;
                        int icon= HorseData.GetStatusIcon(statusId);
                        apdat_.resCom_.DrawSeb(g, x, y-2, 14, icon);
                        apdat_.resCom_.DrawSebAnchor(g, x+35, y, 98, HorseData.GetStatusRank(statusId, m.GetStatusMax(statusId)), 4);
                    }
                    x+= 55;
                    y= basey;
                    for (int i = 0; i < HorseData.SUB_STATUS.Length; i++) {
                        int statusId = HorseData.SUB_STATUS[i];
                        y= basey+i*stepY;
                        int icon = HorseData.GetStatusIcon(statusId);
                        apdat_.resCom_.DrawSeb(g, x, y-2, 14, icon);
                        apdat_.resCom_.DrawSebAnchor(g, x+35, y, 98, m.GetStatusRank(statusId), 4);
                    }
                    x+= 55-12;
                    g.SetColor(217, 206, 190);
                    g.DrawLine(x, boxy+boxh+1, x, boty, 1);
                    x+= 10;
                    y= basey;
                    g.SetColor(155, 100, 200);
                    for (int i = 0; i < m.factors_.Length; i++) {
                        apdat_.DrawFactor(g, x, y+8, m.factors_[i][0], m.factors_[i][1]);
                        g.SetColor(155, 100, 200);
                        g.DrawString(BloodData.GetFactorName(m.factors_[i][0], m.factors_[i][1]), x + 20, y + 1);
                        y+= stepY;
                        g.SetColor(  30,  30,  30 );
                        g.DrawString2(BloodData.GetFactorExplain(m.factors_[i][0], m.factors_[i][1]), x + 20, y - 1);
                        y+= stepY;
                    }
                    if ( type_ == TYPE_RESEARCH_PETIGREE ) {
                        g.SetColor(155, 100, 200);
                        g.DrawString2(b.explain_, 120, posi[WNDRET_BOX_BOTTOM]-17, 2);
                    }
                    basex= posi[WNDRET_BOX_LEFT]+5;
                    basey= GetBoxFooterY(posi[WNDRET_BOX_BOTTOM]);
                    // The research page offers one command. The mating page shows the stud fee,
                    // red when CheckMoney fails, next to the start command. Both register the
                    // command rectangle as tap id 2.
                    if ( type_ == TYPE_RESEARCH_PETIGREE ) {
                        int[] command= DrawCommand(g, "この血統を研究する", 120, basey, 2, true, 10, true);
                        surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
                    }
                    else {
                        g.SetColor(  155,  100,  200 );
                        g.DrawString("金額", posi[WNDRET_BOX_LEFT]+10, basey);	
                        if ( apdat_.CheckMoney(b.fee_) ) {
                            g.SetColor(30,30,30);
                        } else {
                            g.SetColor(255,0,0);
                        }
                        g.DrawString(YEN(b.fee_), 130, basey, 4);
                        int[] command= DrawCommand(g, "種付開始", posi[WNDRET_BOX_RIGHT]-20, basey, 4, true, 10, true);
                        surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
                    }
                }
                return;
            }
            if ( type_ == TYPE_MATE_START ) {
                // The mating scene draws nothing unless this form is on top, so frame_ does not
                // advance while it is covered.
                if ( ! apdat_.IsTopForm(this) ) return;
                apdat_.DrawWindow(g, 200, 170, 0, "種付け");
                apdat_.DrawBox(g, 26, 186, 212, 199);
                int selected = eventIds_[page_];
                int offsetY= -8 +8;
                // The event background is chosen by eventIds_[page_] from resEvents_. The horses
                // are clipped to its 178 by 79 picture area.
                resEvents_[selected].seb[0].DrawFrame(g, 29f, offsetY +2, resEvents_[selected].img, 0, -1);
                g.SetClip(30f, offsetY +2 +1, 178f, 79f);
                // The horse walks one pixel per frame from x 50, cycling frames 4–7 every 3
                // frames. At frame 43 it reaches x 93 and switches to motion 2 and a frame from
                // GetHorseFrame.
                int horseX= 50 + frame_*1;
                int motion= 3;
                int horseFrame= 4 + frame_/3 % 4;
                if (horseX >= 93) {
                    horseX= 93;
                    motion= 2;
                    horseFrame= apdat_.GetHorseFrame(motion, frame_, 1);
                }
                apdat_.DrawHorse(g, horseX, offsetY +50, horse_, 0, apdat_.GetHorseFrame(0, 0, 1));
                apdat_.DrawHorse(g, 143, offsetY +50,
                                 (HorseData) apdat_.horseData_.ElementAt(blood_.horse_),
                                 0, apdat_.GetHorseFrame(0, 0, 5));
                apdat_.DrawHorse(g, horseX, offsetY +50, horse_, motion, horseFrame);
                apdat_.DrawHorse(g, 143, offsetY +50, 
                                 (HorseData) apdat_.horseData_.ElementAt(blood_.horse_), 
                                 2, apdat_.GetHorseFrame(2, frame_, 5));
                // From frame 18 an icon drops in. For its first 20 frames it sways sideways by the
                // rounded sine of elapsed*360/20.
                if (frame_ > 17) {
                    int elapsed= frame_-17;
                    int iconX= 118;
                    if (elapsed < 20) {
                        iconX+= Util.Around(FastMath.Sin(elapsed*360/20)*1);
                    }
                    int iconY= Graph.Easing(offsetY +98,  offsetY +108,  20,  elapsed,  20);
                    apdat_.resFarm_.DrawSeb(g, iconX, iconY, 13);
                }
                // frame_ goes up before the text reveal, so the first drawn call already shows 3
                // pixels. The clip grows 3 pixels per frame and stops at 120, so frame 10 shows 30
                // pixels of text.
                frame_++;
                int frameProgress= frame_*3;
                if (frameProgress >= 120) frameProgress= 120;
                g.SetClip(28f, offsetY +90, 182f, frameProgress);
                string text= LT("<co=60,100,200><0></co>が<br><co=200,60,100><1>牝馬</co>の<br>牧場へ到着しました", horse_.name_ +"\t"+ blood_.name_);
                TextLayout.Draw(g, text, 28f, offsetY +90, 182f, 44, bririlin.unity.ui.Graphics.GetColorOfRGB(37, 35, 186), 4, 34);
                g.ClearClip();
                // The continue marker appears once frame_ reaches 17. The id 2 tap area is
                // registered on every frame, whether or not the marker is showing.
                if (frame_ >= 17) {
                    apdat_.resCom_.seb[4].Draw(g, 203f, offsetY +138, apdat_.resCom_.img, -1);
                }
                surface.GameView.AddTouch(2);
                return;
            }
            if ( type_ == TYPE_BIRTH_FOAL ) {
                // Drawn only while on top, like the mating scene. The sire from blood_.horse_, the
                // foal and the mare are placed on the same event background with fixed poses.
                if ( ! apdat_.IsTopForm(this) ) return;
                apdat_.DrawWindow(g, 200, 170, 0, "仔馬の誕生");
                apdat_.DrawBox(g, 26, 186, 212, 199);
                int selected = eventIds_[page_];
                int offsetY= -8 +8;
                resEvents_[selected].seb[0].DrawFrame(g, 29f, offsetY +2, resEvents_[selected].img, 0, -1);
                g.SetClip(30f, offsetY +2 +1, 178f, 79f);
                int horseX= 130;
                int horseY= offsetY +50 -2;
                apdat_.DrawHorse(g, horseX +2, horseY -2, (HorseData) apdat_.horseData_.ElementAt(blood_.horse_),
                                 0, apdat_.GetHorseFrame(0, 0, 4));
                apdat_.DrawHorse(g, horseX +4, horseY +7, horse_, 14, apdat_.GetHorseFrame(14, 0, 4));
                apdat_.DrawHorse(g, horseX -35, horseY +7, horse_, 0, apdat_.GetHorseFrame(0, 0, 5));
                apdat_.DrawHorse(g, horseX +2, horseY -2, 
                                 (HorseData) apdat_.horseData_.ElementAt(blood_.horse_), 
                                 6, 0);
                apdat_.DrawHorse(g, horseX +4, horseY +7, horse_, 18, 0);
                apdat_.DrawHorse(g, horseX -35, horseY +7, horse_, 6, 2);
                // The caption is revealed the same way as in the mating scene: 3 pixels per frame,
                // up to 120.
                frame_++;
                int frameProgress= frame_*3;
                if (frameProgress >= 120) frameProgress= 120;
                g.SetClip(28f, offsetY +90, 182f, frameProgress);
                string text= LT("<co=60,100,200><0></co>と<br><co=200,60,100><1>牝馬</co>の<br>仔馬が誕生しました!!", 
                              horse_.name_+"\t"+blood_.name_);
                TextLayout.Draw(g, text, 28f, offsetY+90, 182f, 44, bririlin.unity.ui.Graphics.GetColorOfRGB(37, 35, 186), 4, 34);
                g.ClearClip();
                if (frame_ >= 17) {
                    apdat_.resCom_.seb[4].Draw(g, 203f, offsetY +138, apdat_.resCom_.img, -1);
                }
                surface.GameView.AddTouch(2);
                return;
            }
            // Every type_ not handled above is drawn by _draw5.
            _draw5(g);
        }
    }
}
