/*
 * Draws one frame of a sub-window for three groups of form types: a race entry page, a notice that
 * a new facility, visitor or bloodline is available, and a horse page shared by the buy, info,
 * sale, retire, race-entry, stallion and foal-growth screens. Any other type is passed to _draw3.
 * Each branch gets its box edges from DrawWindow through the WNDRET_* indices, stacks rows by
 * advancing a running y value, and most branches finish with a command button whose rectangle goes
 * to surface.GameView.AddTouch. The record shown comes from list1_ at page_, and the animations
 * are driven by frame_ and loopCounter_.
 */
using System.Linq;
using bririlin.unity.ui;
using bririlin.unity.graph;
using main;
using bririlin.unity.util;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Called once per frame for the current form state. The entry branch checks page_ against
        /// list1_, but the horse branch indexes list1_[page_] directly, so for horse types page_
        /// must already be below list1_.Length. The notice branch is the only one that advances
        /// frame_ here; the horse branch only reads it.
        /// </summary>
        private void _draw2(Graphics g)
        {
            Font font = g.GetFont(null);
            // Race entry page. page_ picks an entry id out of list1_. If page_ is past the end of
            // list1_, entry stays null, and the page shows the "no race held" text and a grey
            // command instead of race details.
            if (type_ == TYPE_ENTRY_RACE)
            {
                //レースエントリー
                data.EntryData entry = null;
                // This bounds check is what lets entry stay null. Every later use of entry first
                // checks it for null.
                if (page_ < list1_.Length)
                {
                    entry = apdat_.entryData_[list1_[page_]];
                }

                int boxWidth = 218;
                int boxHeight = 202;
                string boxCaption = "ﾚｰｽ ｴﾝﾄﾘｰ";
                // tripleCrown_ is -1 for an ordinary race. Any other value is used further down as
                // an index into apdat_.tripleCrownData_, so it must be in range whenever it is not
                // -1.
                if (entry != null && entry.tripleCrown_ != -1)
                {
                    boxCaption = "三冠競走 ｴﾝﾄﾘｰ";
                }
                // The returned array holds the box edges, which are read only through the
                // MyFormBase.WNDRET_* constants. Every later x and y in this branch is taken from
                // it, so a change to boxWidth or boxHeight moves the whole layout with it.
                int[] wnd = this.DrawWindow(g, boxWidth, boxHeight, boxCaption, 8, 30, 21, MyFormBase.WNDFLAG_BOX, page_, list1_.Length);
                int boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
                int boxY = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);

                // Only triple crown entries get a two-part scroll. In that case select_ decides
                // whether the race details or the triple crown window are drawn below.
                if (entry != null && entry.tripleCrown_ != -1) {
                    DrawScroll(g, wnd, 2, 1, 0, 131072);
                }

                // The race details are drawn when select_ is 0, when there is no entry, or when
                // the entry is an ordinary race. Only a triple crown entry with a non-zero select_
                // takes the else path. For example, an ordinary race with select_ 1 still draws
                // its details here.
                if (select_ == 0 || entry == null || entry.tripleCrown_ == -1) {
                    boxY = MyFormBase.GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
                    if (entry != null)
                    {
                        // The trophy sprite is drawn only when highRank_ is 0, and it is pinned
                        // near the right edge of the box.
                        if (entry.highRank_ == 0)
                        {
                            int trophyId = entry.trophy_;
                            int[] trophySprite = apdat_.resCom_.seb[40].GetSprite(trophyId, 0);
                            int trophyY = boxY + 12;
                            // Index 5 of the sprite info shifts the trophy vertically. A value
                            // below 12 raises it by half the shortfall, and a value above 23
                            // lowers it by the excess. So 8 gives boxY + 10, 30 gives boxY + 19,
                            // and anything from 12 to 23 stays at boxY + 12.
                            if (trophySprite[5] < 12)
                            {
                                trophyY -= (12 - trophySprite[5]) / 2;
                            }
                            if (trophySprite[5] > 23)
                            {
                                trophyY += trophySprite[5] - 23;
                            }
                            apdat_.resCom_.DrawSeb(g, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 7, trophyY, 40, trophyId);
                        }
                        if (entry.type_ == 0)
                        {
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(entry.name_, 120f, boxY, 2);
                        }
                        else
                        {
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(entry.name_, 120f, boxY, 2);
                        }
                    }
                    // Badge for a new entry, placed just outside the top-left corner of the box.
                    // badgeOffsetX is always 13 when it is used, and badgeOffsetY is 4 only when
                    // isKC() is true, which lifts the badge 4 px higher.
                    if (entry != null && entry.new_)
                    {
                        int badgeOffsetX = 0;
                        int badgeOffsetY = 0;
                        if (apdat_.isKC())
                        {
                            badgeOffsetY = 4;
                        }
                        badgeOffsetX = 13;
                        apdat_.resCom_.DrawSeb(g, wnd[MyFormBase.WNDRET_BOX_LEFT] - badgeOffsetX, wnd[MyFormBase.WNDRET_BOX_TOP] - 1 - badgeOffsetY, 16);
                        // This runs on every call in which a new entry is shown, so
                        // list2_[entry.id_] grows once per drawn frame, not once per visit.
                        list2_[entry.id_]++;
                    }
                    if (entry != null)
                    {
                        // An ordinary race shows its grade sprite anchored at the left edge. A
                        // triple crown race shows a fixed resFarm_ sprite in the same place.
                        if (entry.tripleCrown_ == -1)
                        {
                            apdat_.resCom_.DrawSebAnchor(g, wnd[MyFormBase.WNDRET_BOX_LEFT], boxY + 12, 94, entry.grade_, 64);
                        }
                        else
                        {
                            apdat_.resFarm_.DrawSeb(g, wnd[MyFormBase.WNDRET_BOX_LEFT], boxY + 1, 2);
                        }
                    }
                    // The detail rows start 8 px below the box top. This replaces the header y
                    // that was used for the trophy and the name.
                    boxY = wnd[MyFormBase.WNDRET_BOX_TOP] + 8;
                    if (entry == null)
                    {
                        // centerY is the midpoint between the box top and bottom. The two message
                        // lines sit 14 px above it and 2 px below it, 16 px apart.
                        int centerY = wnd[MyFormBase.WNDRET_BOX_TOP] + (wnd[MyFormBase.WNDRET_BOX_BOTTOM] - wnd[MyFormBase.WNDRET_BOX_TOP]) / 2;
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString("エントリー出来る競馬は", 120f, centerY - 14, 2);
                        g.DrawString("開催されていません", 120f, centerY - 14 + 16, 2);
                    }
                    else
                    {
                        // The track record is looked up from the first element of the first
                        // raceInfo_ row. Its minimap and record time are drawn in the right
                        // column.
                        data.RaceTrackData rtd = apdat_.circuitData_[entry.raceInfo_[0][0]];
                        // dividerX splits the upper area into a text column on the left and a map
                        // column on the right. Labels start at boxX and values use dividerX - 5
                        // with the trailing 4. Elsewhere in this method, 4 goes with a right-edge
                        // x and 2 with the centre x of 120.
                        int dividerX = 130;
                        g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString(LF("11,,+1"), "優勝", boxX, boxY);
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(LF("11,,+1"), MyFormBase.YEN(entry.GetPrize(0)), dividerX - 5, boxY, 4);
                        boxY += 18;
                        g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString(LF("11,,+1"), "成績", boxX, boxY);
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        // entryCount_ and championCount_ are joined with a tab into one string
                        // argument for a two-placeholder pattern.
                        g.DrawString(LF("11,,+1"), MyFormBase.LT("<0>戦<1>勝", "" + entry.entryCount_ + "" + "\t" + entry.championCount_ + ""), dividerX - 5, boxY, 4);
                        boxY += 18;
                        int trackType = entry.GetTrackType();
                        int trackLevel = entry.GetTrackLevel();
                        // The track type picks the icon: type 0 uses status 13 and any other type
                        // uses status 14. The same icon is repeated once per track level below.
                        int iconId = data.HorseData.GetStatusIcon((trackType == 0) ? 13 : 14);
                        g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString(LF("11,,+1"), "馬場", boxX, boxY);
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        // The track name and level name are joined by a separator that depends on
                        // Jp(), so the separator width matches the script being shown.
                        g.DrawString(LF("11,,+1"), MyFormBase.LT(AppData.TRACKNAME[trackType]) + ((!MyFormBase.Jp()) ? "･" : "・") + MyFormBase.LT(data.EntryData.TRACKLEVELNAMES[trackLevel]), dividerX - 5, boxY, 4);
                        boxY += 18;
                        // One icon is drawn per track level, stepping 16 px to the left from
                        // dividerX - 5. Level 3 puts icons at x 125, 109 and 93. Level 0 draws
                        // none.
                        for (int level = 0; level < trackLevel; level++)
                        {
                            apdat_.resCom_.DrawSebAnchor(g, dividerX - 5 - level * 16, boxY - 1, 74, iconId, 4);
                        }
                        // The clip is limited to the right column, 2 px inside the box edge, so a
                        // minimap larger than its slot cannot cover the text column or the border.
                        // ClearClip must follow before anything else is drawn.
                        g.SetClip(dividerX, 0f, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 2 - dividerX, 240f);
                        int mapWidth = 55;
                        int mapHeight = 48;
                        // This centres a 55 by 48 slot in the right column. With a box right edge
                        // of 229, mapX is 130 + 99 / 2 - 55 / 2 = 130 + 49 - 27 = 152.
                        int mapX = dividerX + (wnd[MyFormBase.WNDRET_BOX_RIGHT] - dividerX) / 2 - mapWidth / 2;
                        int mapY = wnd[MyFormBase.WNDRET_BOX_TOP] + 19;
                        Image mapImage = this.imgCircuits_[page_];
                        int[] mapInfo = apdat_.mapInfo_[rtd.GetCourseMiniMap()];
                        // Entries 3 and 4 of mapInfo are passed as the drawn size and are also
                        // used to centre the image inside the slot. A 40 px wide map starts (55 -
                        // 40) / 2 = 7 px right of mapX.
                        g.DrawImage(mapImage, mapX + (mapWidth - mapInfo[3]) / 2, mapY + (mapHeight - mapInfo[4]) / 2, mapInfo[1], mapInfo[2], mapInfo[3], mapInfo[4]);
                        g.ClearClip();
                        int kcOffsetX = 0;
                        int kcOffsetY = 0;
                        // On the isKC() layout the icon beside the record time moves 4 px left and
                        // 4 px up.
                        if (apdat_.isKC())
                        {
                            kcOffsetX = -4;
                            kcOffsetY = -4;
                        }
                        apdat_.resCom_.DrawSeb(g, dividerX + 5 + 5 + kcOffsetX, wnd[MyFormBase.WNDRET_BOX_TOP] + 5 + 3 + kcOffsetY, 64);
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(apdat_.GetTimeString(rtd.GetRecordTime(entry, 0)), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, wnd[MyFormBase.WNDRET_BOX_TOP] + 5, 4);
                        int courseMeter = entry.GetCourseMeter();
                        // The course length is drawn right-aligned at the box edge, in the row
                        // just above the horizontal rule drawn next.
                        apdat_.DrawNumImage(g, 96, string.Empty, courseMeter, ":", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5, boxY + 16 - 12 + 2, 0, 4);
                        boxY += 16;
                        g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
                        // After the 16 px step, boxY is the bottom of the upper block. The
                        // horizontal rule spans the box there, and the vertical divider at
                        // dividerX runs from the box top down to it.
                        g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT] + 2, boxY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 3, boxY, 1f);
                        g.DrawLine(dividerX, wnd[MyFormBase.WNDRET_BOX_TOP] + 2, dividerX, boxY, 1f);
                        boxY += 4;
                        g.SetColor(60, 100, 200);
                        g.DrawString("資格", boxX, boxY);
                        g.SetColor(30, 30, 30);
                        // The head count is the length of qlist1_[page_]. The same length of zero
                        // greys the entry command at the bottom of the page.
                        g.DrawString(MyFormBase.LT("<0>頭", qlist1_[page_].Length), boxX + 55, boxY, 4);
                        string qualification = string.Empty;
                        // The qualification text is built in pieces. Grade 0 and grade 1 have
                        // their own fixed texts. Any other grade starts with its GRADENAMES name,
                        // then adds one suffix for grade 8 and a different suffix for all the
                        // rest.
                        if (entry.grade_ == 0)
                        {
                            qualification = MyFormBase.LT("全ての");
                        }
                        else if (entry.grade_ == 1)
                        {
                            qualification = MyFormBase.LT("新馬のみ出走可能");
                        }
                        else
                        {
                            qualification = MyFormBase.LT(data.EntryData.GRADENAMES[entry.grade_]);
                            if (entry.grade_ != 8)
                            {
                                qualification += MyFormBase.LT("ｸﾗｽ以上の");
                            }
                            else
                            {
                                qualification += MyFormBase.LT("ｸﾗｽの");
                            }
                        }
                        // Grade 1 already holds its full text. Every other grade gets an age
                        // suffix when ageMin_ is set, or a plain ending when ageMin_ is -1. For
                        // example, grade 3 with ageMin_ 2 gives GRADENAMES[3] + suffix + the age
                        // text for 2.
                        if (entry.grade_ != 1)
                        {
                            if (entry.ageMin_ != -1)
                            {
                                qualification += MyFormBase.LT(" <0>歳馬のみ", entry.ageMin_);
                            }
                            else
                            {
                                qualification += MyFormBase.LT("馬");
                            }
                        }
                        g.SetColor(60, 100, 200);
                        g.DrawString(qualification, boxX + 55 + 6, boxY);
                        boxY += 14;
                        g.SetColor(153, 153, 153);
                        g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT] + 2, boxY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 3, boxY, 1f);
                        // The hint text and the animated resident character are shown only when
                        // the entry has exactly one raceInfo_ row. Entries with more rows leave
                        // the lower area empty.
                        if (entry.raceInfo_.Length == 1)
                        {
                            boxY = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 35 + 2;
                            int hintX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 40;
                            TextLayout.Draw(LF("10,,+1"), g, entry.hint_, hintX, boxY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - hintX, 28f, Graphics.GetColorOfRGB(60, 100, 200), 4, 0);
                            // loopCounter_ modulo the sprite's frame count loops the character
                            // animation without the counter ever needing a reset.
                            apdat_.DrawResident(g, wnd[MyFormBase.WNDRET_BOX_LEFT] + 20, boxY + 16 + 12, 2, loopCounter_ % apdat_.resResident_.seb[2].GetMaxFrame(), apdat_.characters_[0].talk_);
                        }
                    }
                }
                else
                {
                    // Triple crown entries with a non-zero select_ hand the whole body of the box
                    // to DrawTripleCrownWindow, while the footer below is still drawn.
                    this.DrawTripleCrownWindow(g, wnd, apdat_.tripleCrownData_[entry.tripleCrown_], entry);
                }
                boxY = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
                g.SetColor(30, 30, 30);
                // With no entry, or with no horse in qlist1_ for this page, the command text is
                // drawn grey.
                if (entry == null || qlist1_[page_].Length == 0)
                {
                    g.SetColor(128, 128, 128);
                }
                // DrawCommand returns the button rectangle as four ints, which are registered as
                // touch area 2.
                int[] touch = DrawCommand(g, "エントリーする", 120, boxY, 2, true, 10, true);
                surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
            }
            else if (type_ == TYPE_NEW_BUILD || type_ == TYPE_NEW_CUSTOMER || type_ == TYPE_NEW_BLOOD)
            {
                //施設取得
                //見学者取得
                //血統取得
                if (!apdat_.IsTopForm(this))
                {
                    return;
                }
                // Notice for a newly available facility, visitor or bloodline. It is skipped
                // entirely when this form is not the top form, so frame_ does not advance while
                // another form covers it.
                string caption = string.Empty;
                if (type_ == TYPE_NEW_BUILD)
                {
                    // For a facility, arg1_ 1 chooses the first caption and any other value
                    // chooses the second.
                    if (arg1_ == 1)
                    {
                        caption = "施設の取得";
                    }
                    else
                    {
                        caption = "新しい施設";
                    }
                }
                else if (type_ == TYPE_NEW_CUSTOMER)
                {
                    caption = "新しい見学者";
                }
                else if (type_ == TYPE_NEW_BLOOD)
                {
                    caption = "新しい血統";
                }
                apdat_.DrawWindow(g, 200, 170, 0, caption);
                apdat_.DrawBox(g, 26, 54, 212, 199);
                // page_ picks the event resource through eventIds_. That resource provides the
                // background, the two side animations and, for facilities, the pedestal.
                int eventId = eventIds_[page_];
                int baseY = 56;
                resEvents_[eventId].seb[0].DrawFrame(g, 29f, baseY + 2, resEvents_[eventId].img, 0, -1);
                // frame_ goes up once per call and drives the text reveal. clipHeight grows 3 px
                // per frame and stops at 49: frame_ 10 gives 30, and from frame_ 17 on (51) it
                // stays at 49.
                this.frame_++;
                int clipHeight = this.frame_ * 3;
                if (clipHeight >= 49)
                {
                    clipHeight = 49;
                }
                if (type_ == TYPE_NEW_BUILD)
                {
                    ResourceManager chipRes = apdat_.resChip_[chipModel_.seb_ / 1000];
                    resEvents_[eventId].DrawSeb(g, 120f, baseY + 42, 3);
                    g.SetClip(84f, baseY + 42 - 32, 72f, 64f);
                    // A negative chip frame is raised to 0 before it is used for the size lookup
                    // and the drawing.
                    int chipFrame = AppData.ClampMin(chipModel_.frame_, 0);
                    int chipX = 90;
                    int ty = baseY + 70 - 29;
                    int widthNum = chipModel_.GetWidthNum(chipFrame);
                    int heightNum = chipModel_.GetHeightNum(chipFrame);
                    // The chip is shifted by its footprint. An area of 9 moves it down 29 px, and
                    // an area of 6 to 8 moves it down 15 px. When it is not square, it moves 15 px
                    // left if taller and 15 px right if wider. For example, a 2 by 3 footprint
                    // ends at ty + 15 and chipX 75.
                    if (widthNum * heightNum == 9)
                    {
                        ty += 29;
                    }
                    else if (widthNum * heightNum >= 6)
                    {
                        ty += 15;
                    }
                    if (widthNum != heightNum)
                    {
                        if (widthNum < heightNum)
                        {
                            chipX -= 15;
                        }
                        else
                        {
                            chipX += 15;
                        }
                    }
                    // The model's own viewOffset_ is added last, after the footprint shifts.
                    ty += chipModel_.viewOffset_;
                    apdat_.DrawChipModel(g, chipModel_, chipX, ty, false, chipFrame, true);
                    g.ClearClip();
                }
                else if (type_ == TYPE_NEW_CUSTOMER)
                {
                    int humanX = 120;
                    int humanY = baseY + 75;
                    apdat_.DrawHuman(g, humanX, humanY, 11, apdat_.GetBodyFrame(11, loopCounter_), chara_.id_);
                    apdat_.DrawFukidashi(g, humanX, humanY - 32, 7, 0);
                }
                else if (type_ == TYPE_NEW_BLOOD)
                {
                    int horseX = 120;
                    int horseY = baseY + 75;
                    // The horse is drawn in two layers, first layer 0 with argument 1 and then
                    // layer 3 with an animated frame from GetHorseFrame. Layer 3 therefore appears
                    // on top.
                    apdat_.DrawHorse(g, horseX, horseY, this.horse_, 0, 1);
                    apdat_.DrawHorse(g, horseX, horseY, this.horse_, 3, apdat_.GetHorseFrame(3, loopCounter_, 1));
                }
                // The two side animations on the left and right loop on loopCounter_, independent
                // of frame_.
                resEvents_[eventId].DrawSeb(g, 60f, baseY + 80, 4, loopCounter_ % resEvents_[eventId].seb[4].GetMaxFrame());
                resEvents_[eventId].DrawSeb(g, 180f, baseY + 80, 5, loopCounter_ % resEvents_[eventId].seb[5].GetMaxFrame());
                // The message is clipped to a band that grows with clipHeight, so the text is
                // uncovered from the top down over the first 17 frames.
                g.SetClip(28f, baseY + 90, 182f, clipHeight);
                string message = null;
                if (type_ == TYPE_NEW_BUILD)
                {
                    // Chip flag 512 chooses between two message patterns. Both put the chip name
                    // in colour into placeholder 0.
                    if (!chipModel_.Check(512))
                    {
                        message = MyFormBase.LT("新たに<co=3c64c8><0></co>が<br>建築出来るようになりました!!", chipModel_.name_);
                    }
                    else
                    {
                        message = MyFormBase.LT("<co=3c64c8><0></co>が<br>建築出来るようになりました!!", chipModel_.name_);
                    }
                }
                if (type_ == TYPE_NEW_CUSTOMER)
                {
                    message = MyFormBase.LT("今後 <co=3c64c8><0></co>さんが<br>牧場見学に訪れます!!", chara_.name_);
                }
                if (type_ == TYPE_NEW_BLOOD)
                {
                    message = MyFormBase.LT("新しい血統 <co=3c64c8><0></co>を<br>扱えるようになりました!!", blood_.name_);
                }
                TextLayout.Draw(g, message, 28f, baseY + 90, 182f, 44f, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                g.ClearClip();
                // The continue marker appears from frame_ 17, the same frame at which clipHeight
                // reaches its cap.
                if (this.frame_ >= 17)
                {
                    apdat_.resCom_.seb[4].Draw(g, 203f, baseY + 138, apdat_.resCom_.img, -1);
                }
                // Touch area 2 is added here without a rectangle, unlike the button-based
                // branches.
                surface.GameView.AddTouch(2);
            }
            else if (type_ == TYPE_HORSE_BUY || type_ == TYPE_HORSE_INFO || type_ == TYPE_HORSE_SALE || type_ == TYPE_HORSE_RETIRE || type_ == TYPE_HORSE_ENTRY || type_ == TYPE_MATE_MALE || type_ == TYPE_FOAL_GROWTH_STATUS)
            {
                // Horse page. All types share a 218 by 186 box except the race-entry selection,
                // which is 204 px wide. Each type sets only its caption and size.
                int boxWidth = 218;
                int boxHeight = 186;
                string caption = "馬の購入";
                if (type_ == TYPE_HORSE_INFO)
                {
                    boxWidth = 218;
                    boxHeight = 186;
                    caption = "馬の情報";
                }
                if (type_ == TYPE_HORSE_SALE)
                {
                    boxWidth = 218;
                    boxHeight = 186;
                    caption = "馬の売却";
                }
                if (type_ == TYPE_HORSE_RETIRE)
                {
                    boxWidth = 218;
                    boxHeight = 186;
                    caption = "競走馬の引退";
                }
                if (type_ == TYPE_HORSE_ENTRY)
                {
                    boxWidth = 204;
                    boxHeight = 186;
                    caption = "出走馬の選択";
                }
                if (type_ == TYPE_MATE_MALE)
                {
                    boxWidth = 218;
                    boxHeight = 186;
                    caption = "種馬の選択";
                }
                if (type_ == TYPE_FOAL_GROWTH_STATUS)
                {
                    boxWidth = 218;
                    boxHeight = 186;
                    caption = "仔馬の成長";
                }
                // step is the delay in frames between successive rows of the foal-growth
                // animation.
                int step = 20;
                int frame = this.frame_;
                // The horse is fetched with System.Linq ElementAt using the id from list1_[page_].
                // The cast assumes the sequence holds data.HorseData.
                data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(list1_[page_]);
                // This runs on every call, so list2_[horse.id_] counts the frames this horse has
                // been shown.
                list2_[horse.id_]++;
                int[] wnd;
                // The foal-growth view is drawn without page arguments and without a tab scroll,
                // so it shows a single horse with no paging.
                if (type_ == TYPE_FOAL_GROWTH_STATUS)
                {
                    wnd = DrawWindow(g, boxWidth, boxHeight, caption, 8, 8, 21, MyFormBase.WNDFLAG_BOX);
                }
                else
                {
                    wnd = DrawWindow(g, boxWidth, boxHeight, caption, 8, 8, 21, MyFormBase.WNDFLAG_BOX, page_, list1_.Length, true);
                }
                int boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
                int boxY = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
                if (type_ != TYPE_FOAL_GROWTH_STATUS)
                {
                    // A foal has only one scroll page. Other horses get one page per entry in
                    // tabs_.
                    if (horse.foal_)
                    {
                        DrawScroll(g, wnd, 1, 1, 0, 1114112);
                    }
                    else
                    {
                        DrawScroll(g, wnd, this.tabs_.Length, 1, 0, 1114112);
                    }
                }
                // tab_ indexes tabs_ to get the tab id. A foal outside the growth view is forced
                // to tab 2, the only page its single scroll allows.
                int tabId = this.tabs_[this.tab_];
                if (type_ != TYPE_FOAL_GROWTH_STATUS && horse.foal_)
                {
                    tabId = 2;
                }
                int lineHeight = 18;
                boxY = wnd[MyFormBase.WNDRET_BOX_TOP] + 10;
                int portraitX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 2;
                int portraitY = wnd[MyFormBase.WNDRET_BOX_TOP] + 2;
                int portraitWidth = 62;
                int portraitHeight = 59;
                // The portrait fills the top-left 62 by 59 cell. dividerX is its right edge, and
                // the name and header rows start 10 px to the right of it.
                int dividerX = portraitX + portraitWidth;
                apdat_.resCom_.DrawSeb(g, portraitX, portraitY, 79);
                g.SetClip(portraitX, portraitY, portraitWidth, portraitHeight);
                int horseDir = 1;
                int horseX = portraitX + portraitWidth / 2 - 5;
                int horseY = portraitY + portraitHeight - 5;
                data.HorseData mare = null;
                // A horse with a mating partner is drawn as a pair. The horse stands 10 px left
                // facing direction 1, and the mare stands 35 px right facing direction 5. Each
                // gets its own animated frame for layer 2.
                if (horse.CheckMating())
                {
                    mare = horse.GetMatingMare();
                }
                if (mare != null)
                {
                    int mareDir = 5;
                    apdat_.DrawHorse(g, horseX - 10, horseY, horse, 0, horseDir);
                    apdat_.DrawHorse(g, horseX + 35, horseY, horse, 0, mareDir);
                    apdat_.DrawHorse(g, horseX - 10, horseY, horse, 2, apdat_.GetHorseFrame(2, loopCounter_, horseDir));
                    apdat_.DrawHorse(g, horseX + 35, horseY, mare, 2, apdat_.GetHorseFrame(2, loopCounter_, mareDir));
                }
                else
                {
                    apdat_.DrawHorse(g, horseX, horseY, horse, 0, horseDir);
                    apdat_.DrawHorse(g, horseX, horseY, horse, 2, apdat_.GetHorseFrame(2, loopCounter_, horseDir));
                }
                g.ClearClip();
                DrawTripleCrown(g, portraitX + 25, portraitY + 1, horse);
                // The mating sprite takes priority. The health state is drawn only when the horse
                // is not mating and healthState_ is non-zero.
                if (horse.mating_)
                {
                    apdat_.resFarm_.DrawSeb(g, portraitX + portraitWidth / 2, portraitY - 6, 3);
                }
                else if (horse.healthState_ != 0)
                {
                    apdat_.DrawHealthState(g, portraitX + portraitWidth / 2, portraitY + 1, horse);
                }
                // boxBottom ends the vertical dividers drawn in the lower area, 3 px above the box
                // bottom.
                int boxBottom = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 3;
                g.SetColor(AppData.COLOR_RULED_LINE);
                g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT] + 2, portraitY + portraitHeight, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 3, portraitY + portraitHeight, 1f);
                g.DrawLine(portraitX + portraitWidth, wnd[MyFormBase.WNDRET_BOX_TOP] + 2, portraitX + portraitWidth, portraitY + portraitHeight - 1, 1f);
                apdat_.resCom_.DrawSeb(g, wnd[MyFormBase.WNDRET_BOX_LEFT], wnd[MyFormBase.WNDRET_BOX_TOP], 2, 4);
                boxX = dividerX + 10;
                int iconX = 0;
                int textY = portraitY + 6;
                g.SetColor(30, 30, 30);
                // The name is fitted to 72 by 12 px, and the age is right-aligned on the same row.
                TextLayout.Draw(LF("10,,+1"), g, horse.name_, boxX, textY, 72f, 12f, g.GetColor(), 0, 32);
                g.SetColor(60, 100, 200);
                g.DrawString(MyFormBase.LT("<0>歳", horse.age_), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, textY, 4);
                textY += lineHeight;
                // Header rows depend on the tab. Tab 0 shows grade, track compatibility, condition
                // and a gauge. Tab 1 shows abilities. Tab 3 shows the win record and prize money.
                // Tab 2 shows bloodline and factors.
                if (tabId == 0)
                {
                    // In the growth view the bloodline is added as an extra header row, which
                    // pushes the following rows down by lineHeight.
                    if (type_ == TYPE_FOAL_GROWTH_STATUS)
                    {
                        g.SetColor(60, 100, 200);
                        g.DrawString("血統", boxX, textY);
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(apdat_.bloodData_[horse.blood_].name_, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, textY, 4);
                        textY += lineHeight;
                    }
                    g.SetColor(30, 30, 30);
                    if (horse.foal_)
                    {
                        g.DrawString("----", boxX, textY);
                    }
                    else
                    {
                        apdat_.resCom_.DrawSebAnchor(g, boxX, textY + 12, 94, horse.grade_, 64);
                    }
                    // Two track-status icons are drawn 16 px apart, ending 23 px from the box
                    // edge. With a right edge of 229 they sit at x 174 and 190. The compatibility
                    // sprite index is 4 plus GetStatusCompati.
                    for (int i = 0; i < 2; i++)
                    {
                        iconX = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 23 - (2 - i) * 16;
                        int statusId = data.HorseData.TRACK_STATUS[i];
                        int statusIcon = data.HorseData.GetStatusIcon(statusId);
                        if (statusIcon != -1)
                        {
                            apdat_.resCom_.DrawSeb(g, iconX, textY - 1, 74, statusIcon);
                        }
                        apdat_.resCom_.DrawSeb(g, iconX, textY - 2, 43, 4 + horse.GetStatusCompati(statusId));
                    }
                    apdat_.DrawCondition(g, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 20, textY, horse);
                    // The growth view leaves out the gauge row, keeping the header to the same
                    // number of rows after the bloodline row is added.
                    if (type_ != TYPE_FOAL_GROWTH_STATUS)
                    {
                        textY += lineHeight;
                        g.SetColor(60, 100, 200);
                        g.DrawString(data.HorseData.STATUSNAME[1], boxX, textY);
                        int gaugeX = boxX + 36 + 3;
                        apdat_.DrawStatusGauge(g, gaugeX, textY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - gaugeX, horse.GetStatus(1), 1, horse);
                    }
                }
                else if (tabId == 1)
                {
                    if (type_ == TYPE_FOAL_GROWTH_STATUS)
                    {
                        g.SetColor(60, 100, 200);
                        g.DrawString("血統", boxX, textY);
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(apdat_.bloodData_[horse.blood_].name_, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, textY, 4);
                        textY += lineHeight;
                    }
                    g.SetColor(60, 100, 200);
                    g.DrawString("技能", boxX, textY);
                    int[][] abilities = horse.GetAbilities();
                    // Abilities are right-aligned 19 px apart, with the last one at right - 27.
                    // With three abilities and a right edge of 229, they sit at x 164, 183 and
                    // 202.
                    for (int j = 0; j < abilities.Length; j++)
                    {
                        iconX = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 17 - (abilities.Length - 1 - j) * 19;
                        // An id of -1 marks an empty slot, which is drawn by passing a null
                        // ability.
                        if (abilities[j][0] == -1)
                        {
                            apdat_.DrawAbilityIcon(g, iconX, textY - 1, (data.AbilityData)null, false);
                        }
                        else
                        {
                            data.AbilityData ad = apdat_.abilityData_[abilities[j][0]];
                            apdat_.DrawAbilityIcon(g, iconX, textY - 1, ad, abilities[j][1], abilities[j][2] == 1);
                        }
                    }
                    if (type_ != TYPE_FOAL_GROWTH_STATUS)
                    {
                        textY += lineHeight;
                        g.SetColor(60, 100, 200);
                        g.DrawString(data.HorseData.STATUSNAME[1], boxX, textY);
                        int skillGaugeX = boxX + 36 + 3;
                        apdat_.DrawStatusGauge(g, skillGaugeX, textY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - skillGaugeX, horse.GetStatus(1), 1, horse);
                    }
                }
                else if (tabId == 3)
                {
                    g.SetColor(60, 100, 200);
                    g.DrawString("成績", boxX, textY);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(MyFormBase.LT("<0> 戦 <1> 勝", MyFormBase.Format(horse.entryCount_, 2) + "\t" + MyFormBase.Format(horse.winningCount_, 2)), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, textY, 4);
                    textY += lineHeight;
                    g.SetColor(60, 100, 200);
                    g.DrawString("賞金", boxX, textY);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // A prize of zero or less shows the "none" text instead of an amount.
                    if (horse.acquirePrize_ <= 0L)
                    {
                        g.DrawString("無し", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, textY, 4);
                    }
                    else
                    {
                        g.DrawString(MyFormBase.YEN(horse.acquirePrize_), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, textY, 4);
                    }
                }
                else if (tabId == 2)
                {
                    g.SetColor(60, 100, 200);
                    g.DrawString("血統", boxX, textY);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(apdat_.bloodData_[horse.blood_].name_, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, textY, 4);
                    textY += lineHeight;
                    g.SetColor(60, 100, 200);
                    // The label depends on the factor count: three or fewer factors use the longer
                    // label, and more than three use the shorter one.
                    if (horse.factors_.Length <= 3)
                    {
                        g.DrawString("遺伝因子", boxX, textY);
                    }
                    else
                    {
                        g.DrawString("因子", boxX, textY);
                    }
                    iconX = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10;
                    // Factors are drawn from last to first, stepping 19 px left from the right
                    // edge, so factor 0 ends up leftmost and the row reads in array order.
                    for (int k = horse.factors_.Length - 1; k >= 0; k--)
                    {
                        int factorId = horse.factors_[k][0];
                        int factorLevel = horse.factors_[k][1];
                        apdat_.DrawFactor(g, iconX, textY, factorId, factorLevel, 4);
                        iconX -= 19;
                    }
                }
                // The lower area starts 7 px below the portrait cell.
                boxY = portraitY + portraitHeight + 7;
                if (type_ == TYPE_FOAL_GROWTH_STATUS)
                {
                    // The growth view runs its row animations 5 frames behind frame_.
                    frame -= 5;
                }
                if (type_ == TYPE_FOAL_GROWTH_STATUS && this.mode_ == 1)
                {
                    boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
                    // The list of new abilities is paged in groups of four as frame advances.
                    // Integer division gives 0 for frames 0 to 79 and 4 for frames 80 to 159, and
                    // only rows at or above firstVisible are drawn, starting at the top of the
                    // area.
                    int firstVisible = frame / (step * 4) * 4;
                    int[][] newAbilities = this.horse_.GetAbilities();
                    for (int l = 0; l < newAbilities.Length; l++)
                    {
                        int abilityId = newAbilities[l][0];
                        int abilityValue = newAbilities[l][1];
                        bool red = newAbilities[l][2] == 1;
                        data.AbilityData ability = apdat_.abilityData_[abilityId];
                        if (l >= firstVisible)
                        {
                            int rowY = boxY;
                            g.SetClip(0f, rowY - 2, 240f, 16f);
                            // Each row's offset is computed from frame - step * l, so row l is
                            // timed step frames after the row before it. The 16 px clip hides the
                            // part of the row outside its band.
                            rowY -= Graph.Easing(18, 0, 5, frame - step * l, -80);
                            apdat_.DrawAbilityIcon(g, boxX, rowY - 1, ability, abilityValue, red);
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(ability.name_, boxX + 20, rowY);
                            g.ClearClip();
                            boxY += lineHeight;
                        }
                    }
                }
                else
                {
                    // The status tab and the detail tab share this lower area. Tabs 3 and 2 take
                    // their own branches below.
                    bool isStatusTab = tabId == 0;
                    bool isDetailTab = tabId == 1;
                    if (isStatusTab)
                    {
                        // In the status tab, a narrow left column shows a rank badge for each
                        // SUB_STATUS entry, with a divider at portraitX + 29. The wider right
                        // column shows each MAIN_STATUS entry with a number and a gauge.
                        dividerX = portraitX + 10 + 9 + 10;
                        iconX = portraitX + 10;
                        g.SetColor(Graphics.GetColorOfRGB(217, 206, 190));
                        g.DrawLine(dividerX, portraitY + portraitHeight + 1, dividerX, boxBottom, 1f);
                        boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
                        int rowY = boxY;
                        for (int m = 0; m < data.HorseData.SUB_STATUS.Length; m++)
                        {
                            int statusId = data.HorseData.SUB_STATUS[m];
                            int statusIcon = data.HorseData.GetStatusIcon(statusId);
                            if (statusIcon != -1)
                            {
                                // The status icon is drawn faintly behind its rank badge, and the
                                // render mode is reset at once so the badge itself draws normally.
                                g.SetRenderMode(1, 32, 223);
                                apdat_.resCom_.DrawSeb(g, iconX - 5, rowY - 5, 74, statusIcon);
                                g.SetRenderMode();
                            }
                            if (type_ == TYPE_FOAL_GROWTH_STATUS)
                            {
                                g.SetClip(0f, rowY - 1, 240f, 14f);
                                apdat_.resCom_.DrawSeb(g, iconX, rowY - Graph.Easing(18, 0, 5, frame - step * m, -80), 98, horse.GetStatusRank(statusId));
                                g.ClearClip();
                            }
                            else
                            {
                                apdat_.resCom_.DrawSeb(g, iconX, rowY, 98, horse.GetStatusRank(statusId));
                            }
                            rowY += lineHeight;
                        }
                        boxX = dividerX + 10;
                        for (int mainIndex = 0; mainIndex < data.HorseData.MAIN_STATUS.Length; mainIndex++)
                        {
                            int statusId = data.HorseData.MAIN_STATUS[mainIndex];
                            // Each main-status row is placed from boxY by its index, instead of
                            // from the rowY left over by the left-column loop, so both columns
                            // start on the same line.
                            rowY = boxY + mainIndex * lineHeight;
                            int statusIcon = data.HorseData.GetStatusIcon(statusId);
                            if (statusIcon != -1)
                            {
                                apdat_.resCom_.DrawSeb(g, boxX, rowY - 1, 74, statusIcon);
                            }
                            g.SetColor(60, 100, 200);
                            g.DrawString(LF(",-2"), data.HorseData.STATUSNAME[statusId], boxX + 20, rowY);
                            int gaugeX = boxX + 20 + 54 + 2;
                            if (type_ == TYPE_FOAL_GROWTH_STATUS)
                            {
                                g.SetClip(0f, rowY - 1, 240f, 14f);
                                // In the growth view the number moves into place inside a 14 px
                                // clip. The gauge value is eased from 0 up to the status value,
                                // timed one frame later than the number of the same row.
                                apdat_.DrawNumImage(g, 60, (long)horse.GetStatus(statusId), boxX + 20 + 54, rowY + 1 - Graph.Easing(18, 0, 5, frame - step * mainIndex, -80), 0, 4);
                                g.ClearClip();
                                int gaugeValue = Graph.Easing(0, horse.GetStatus(statusId), 6, frame - step * mainIndex - 1, 80);
                                apdat_.DrawStatusGauge(g, gaugeX, rowY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5 - gaugeX, gaugeValue, statusId, horse);
                            }
                            else
                            {
                                apdat_.DrawNumImage(g, 60, (long)horse.GetStatus(statusId), boxX + 20 + 54, rowY + 1, 0, 4);
                                apdat_.DrawStatusGauge(g, gaugeX, rowY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5 - gaugeX, horse.GetStatus(statusId), statusId, horse);
                            }
                        }
                    }
                    else if (isDetailTab)
                    {
                        // In the detail tab the divider is at x 130. The sub-status names and
                        // values are on its left, and the extra statuses 13, 14 and 10 are on its
                        // right.
                        dividerX = 130;
                        g.SetColor(Graphics.GetColorOfRGB(217, 206, 190));
                        g.DrawLine(dividerX, portraitY + portraitHeight + 1, dividerX, boxBottom, 1f);
                        boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
                        int rowY = boxY;
                        iconX = portraitX + 10;
                        for (int s = 0; s < data.HorseData.SUB_STATUS.Length; s++)
                        {
                            int statusId = data.HorseData.SUB_STATUS[s];
                            int statusIcon = data.HorseData.GetStatusIcon(statusId);
                            if (statusIcon != -1)
                            {
                                apdat_.resCom_.DrawSeb(g, iconX, rowY - 1, 74, statusIcon);
                            }
                            g.SetColor(60, 100, 200);
                            g.DrawString(data.HorseData.STATUSNAME[statusId], iconX + 20, rowY);
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            if (type_ == TYPE_FOAL_GROWTH_STATUS)
                            {
                                g.SetClip(0f, rowY - 1, 240f, 14f);
                                // The value and the rank badge use the same eased offset, so they
                                // move together within the clipped row.
                                g.DrawString(horse.GetStatus(statusId), dividerX - 25, rowY - Graph.Easing(18, 0, 5, frame - step * s, -80), 4);
                                apdat_.resCom_.DrawSeb(g, dividerX - 18, rowY - Graph.Easing(18, 0, 5, frame - step * s, -80), 98, horse.GetStatusRank(statusId));
                                g.ClearClip();
                            }
                            else
                            {
                                g.DrawString(horse.GetStatus(statusId), dividerX - 25, rowY, 4);
                                apdat_.resCom_.DrawSeb(g, dividerX - 18, rowY, 98, horse.GetStatusRank(statusId));
                            }
                            rowY += lineHeight;
                        }
                        int[] extraStatus = new int[]
                        {
                            13,
                            14,
                            10
                        };
                        rowY = boxY;
                        iconX = dividerX + 10;
                        for (int e = 0; e < extraStatus.Length; e++)
                        {
                            int statusId = extraStatus[e];
                            int statusIcon = data.HorseData.GetStatusIcon(statusId);
                            if (statusIcon != -1)
                            {
                                apdat_.resCom_.DrawSeb(g, iconX, rowY - 1, 74, statusIcon);
                            }
                            g.SetColor(60, 100, 200);
                            g.DrawString(data.HorseData.STATUSNAME[statusId], iconX + 20, rowY);
                            // Statuses 13 and 14 show a compatibility sprite. Status 10 shows the
                            // condition and then its zone text on an extra row, so it uses two
                            // rows of height.
                            if (statusId == 13 || statusId == 14)
                            {
                                apdat_.resCom_.DrawSebAnchor(g, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, rowY - 2, 43, horse.GetStatusCompati(statusId), 4);
                            }
                            else if (statusId == 10)
                            {
                                apdat_.DrawCondition(g, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 13, rowY, horse);
                                rowY += lineHeight;
                                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                                g.DrawString(horse.GetConditionZone(), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, rowY, 4);
                            }
                            rowY += lineHeight;
                        }
                    }
                    else if (tabId == 3)
                    {
                        // The record tab lists at most four lines. Achieved triple crowns come
                        // first, then won races from the highest entry id downward. Both loops
                        // stop once count reaches 4.
                        int rowY = boxY - 2;
                        int count = 0;
                        for (int n = 0; n < apdat_.tripleCrownData_.Length && count < 4; n++ )
                        {
                            if (true == horse.tripleCrowns_[n])
                            {
                                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                                g.DrawString(apdat_.tripleCrownData_[n].name_, wnd[MyFormBase.WNDRET_BOX_LEFT] + 50, rowY);
                                g.SetColor(60, 100, 200);
                                g.DrawString("達成", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, rowY, 4);
                                rowY += lineHeight;
                                count++;
                            }
                        }
                        // Races are checked from the highest entry id down. Ids with no recorded
                        // win are skipped without using up a line.
                        for (int raceId = apdat_.entryData_.Length - 1; raceId >= 0 && count < 4; raceId--)
                        {
                            if (horse.totalWinningRace_[raceId] <= 0)
                            {
                                continue;
                            }
                            data.EntryData race = apdat_.entryData_[raceId];
                            g.SetColor(60, 100, 200);
                            g.DrawString(race.name_, wnd[MyFormBase.WNDRET_BOX_LEFT] + 10, rowY);
                            apdat_.resCom_.DrawSebAnchor(g, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, rowY + 12, 94, race.grade_, 68);
                            rowY += lineHeight;
                            count++;
                        }
                        // When nothing was listed, rowY is still boxY - 2, so the message takes
                        // the first line.
                        if (count == 0)
                        {
                            g.SetColor(30, 30, 30);
                            g.DrawString("勝ち星を上げていません", 120f, rowY, 2);
                        }
                    }
                    else if (tabId == 2)
                    {
                        // The pedigree tab draws one row per GENORDERS pair, then a final row for
                        // the horse itself. Rows whose two ancestors are both unknown are skipped,
                        // and rowY advances only for rows that are drawn.
                        int indent = 10;
                        int rowY = boxY - 2;
                        int cellHeight = 14;
                        int rowStep = 18;
                        int drawnRows = 0;
                        for (int order = 0; order < data.HorseData.GENORDERS.Length + 1; order++)
                        {
                            // lineY works out to rowY - 11, which is in the gap under the previous
                            // row. Connectors start there and run down to the current row.
                            int lineY = rowY - rowStep + cellHeight - 4 - 3;
                            int lineLength = 14;
                            if (order == data.HorseData.GENORDERS.Length)
                            {
                                // The final cell is centred, and its width is half the box width
                                // minus 30, plus 40. A 218 px box gives (218 - 30) / 2 + 40 = 134.
                                int cellWidth = (wnd[MyFormBase.WNDRET_BOX_WIDTH] - 20 - indent) / 2 + 40;
                                iconX = wnd[MyFormBase.WNDRET_BOX_LEFT] + wnd[MyFormBase.WNDRET_BOX_WIDTH] / 2 - cellWidth / 2;
                                // A connector is drawn only when at least one ancestor row is
                                // above. A horse with no known ancestors gets its own cell alone.
                                if (drawnRows > 0)
                                {
                                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                                    g.FillRect(wnd[MyFormBase.WNDRET_BOX_LEFT] + wnd[MyFormBase.WNDRET_BOX_WIDTH] / 2 - 4, lineY, 7f, 1f);
                                    g.FillRect(wnd[MyFormBase.WNDRET_BOX_LEFT] + wnd[MyFormBase.WNDRET_BOX_WIDTH] / 2 - 1, lineY, 1f, rowY - lineY);
                                }
                                g.SetColor(Graphics.GetColorOfRGB(255, 255, 128));
                                g.FillRect(iconX, rowY, cellWidth, cellHeight);
                                g.SetColor(Graphics.GetColorOfRGB(200, 200, 0));
                                g.DrawRect2(iconX - 1, rowY - 1, cellWidth + 2, cellHeight + 2);
                                g.DrawLine(iconX + 15, rowY - 1, iconX + 15, rowY + cellHeight, 1f);
                                g.SetClip(iconX, rowY, 15f, cellHeight);
                                apdat_.resCom_.DrawSeb(g, iconX - 20, rowY - 32, 79);
                                apdat_.DrawHorse(g, iconX + 10, rowY + cellHeight, horse, 1, 0);
                                g.ClearClip();
                                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                                TextLayout.Draw(LF("10,,+1"), g, horse.name_, iconX + 15, rowY + (cellHeight - 12 + 1) / 2, cellWidth - 15, 12f, g.GetColor(), 0, 34);
                            }
                            else
                            {
                                int[] indices = data.HorseData.GENORDERS[order];
                                if (horse.genealogy_[indices[0]][0] == -1 && horse.genealogy_[indices[1]][0] == -1)
                                {
                                    continue;
                                }
                                // The connector is a short bar under the previous row, a 14 px
                                // drop, and a 4 px tick pointing toward the left cell.
                                if (drawnRows > 0)
                                {
                                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                                    g.FillRect(wnd[MyFormBase.WNDRET_BOX_LEFT] + wnd[MyFormBase.WNDRET_BOX_WIDTH] / 2 - 4, lineY, 7f, 1f);
                                    g.FillRect(wnd[MyFormBase.WNDRET_BOX_LEFT] + wnd[MyFormBase.WNDRET_BOX_WIDTH] / 2 - 1, lineY, 1f, lineLength);
                                    g.FillRect(wnd[MyFormBase.WNDRET_BOX_LEFT] + wnd[MyFormBase.WNDRET_BOX_WIDTH] / 2 - 4, lineY + lineLength, 4f, 1f);
                                }
                                for (int side = 0; side < indices.Length; side++)
                                {
                                    int ancestor = indices[side];
                                    // Each side gets its own span of the box width from
                                    // GetEvenlyDivisionArea. area[0] and area[1] are its left and
                                    // right x.
                                    int[] area = apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 7, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 7, 9, side, indices.Length);
                                    if (side == 0)
                                    {
                                        // Side 0 gets a blue fill and border, and side 1 gets a
                                        // pink fill and red border. The border colour is set again
                                        // after the fill because the fill changes the current
                                        // colour.
                                        g.SetColor(Graphics.GetColorOfRGB(200, 240, 255));
                                    }
                                    else
                                    {
                                        g.SetColor(Graphics.GetColorOfRGB(255, 200, 240));
                                    }
                                    g.FillRect(area[0], rowY, area[1] - area[0], cellHeight);
                                    if (side == 0)
                                    {
                                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
                                    }
                                    else
                                    {
                                        g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
                                    }
                                    g.DrawRect2(area[0] - 1, rowY - 1, area[1] - area[0] + 2, cellHeight + 2);
                                    g.DrawLine(area[0] + 15, rowY - 1, area[0] + 15, rowY + cellHeight, 1f);
                                    string ancestorName = string.Empty;
                                    data.HorseData ancestorHorse = null;
                                    // The first element of each genealogy_ entry chooses the
                                    // source. -1 means unknown, 0 means the second element is a
                                    // bloodData_ index whose horse_ gives the horse record, and
                                    // any other value means the second element is a horseData_
                                    // index.
                                    if (horse.genealogy_[ancestor][0] == -1)
                                    {
                                        ancestorName = "不明";
                                    }
                                    else if (horse.genealogy_[ancestor][0] == 0)
                                    {
                                        ancestorHorse = (data.HorseData)apdat_.horseData_.ElementAt(apdat_.bloodData_[horse.genealogy_[ancestor][1]].horse_);
                                        ancestorName = apdat_.bloodData_[horse.genealogy_[ancestor][1]].name_;
                                    }
                                    else
                                    {
                                        ancestorHorse = (data.HorseData)apdat_.horseData_.ElementAt(horse.genealogy_[ancestor][1]);
                                        ancestorName = ancestorHorse.name_;
                                    }
                                    // The horse thumbnail is clipped to the 15 px square left of
                                    // the cell's vertical line, and the name fills the rest of the
                                    // cell.
                                    g.SetClip(area[0], rowY, 15f, cellHeight);
                                    apdat_.resCom_.DrawSeb(g, area[0] - 20, rowY - 32, 79);
                                    apdat_.DrawHorse(g, area[0] + 10, rowY + cellHeight, ancestorHorse, 1, 0);
                                    g.ClearClip();
                                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                                    TextLayout.Draw(LF("10,,+1"), g, ancestorName, area[0] + 15, rowY + (cellHeight - 12 + 1) / 2, area[1] - area[0] - 15, 12f, g.GetColor(), 0, 34);
                                }
                                rowY += rowStep;
                                drawnRows++;
                            }
                        }
                    }
                }
                // Footer row. What it holds depends on the form type and, for the info screen, on
                // the tab and the horse's state.
                if (type_ == TYPE_HORSE_BUY)
                {
                    boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
                    boxY = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
                    g.SetColor(60, 100, 200);
                    g.DrawString("金額", wnd[MyFormBase.WNDRET_BOX_LEFT] + 10, boxY);
                    // The price is drawn red when CheckMoney fails for horse.price_. The buy
                    // command is drawn either way.
                    if (apdat_.CheckMoney(horse.price_))
                    {
                        g.SetColor(30, 30, 30);
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
                    }
                    g.DrawString(MyFormBase.YEN(horse.price_), 130f, boxY, 4);
                    int[] touch = DrawCommand(g, "購入する", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 20, boxY, 4, true, 10, true);
                    surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
                }
                else if (type_ == TYPE_HORSE_INFO)
                {
                    boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
                    boxY = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    if (horse.foal_)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                    }
                    // The race shown is entry_ when it is set. Otherwise it is the race the horse
                    // is entered in, and it stays null when GetEntryRace returns -1.
                    data.EntryData entry = this.entry_;
                    if (entry == null && horse.GetEntryRace() != -1)
                    {
                        entry = apdat_.entryData_[horse.GetEntryRace()];
                    }
                    // arg1_ 1 takes priority over mating and the tab, and shows only the race the
                    // horse is taking part in.
                    if (this.arg1_ == 1)
                    {
                        g.SetColor(60, 100, 200);
                        g.DrawString(MyFormBase.LT("<0>へ参加中", entry.name_), 120f, boxY, 2);
                    }
                    else if (horse.CheckMating())
                    {
                        int[] task = horse.GetMatingTask();
                        g.SetColor(60, 100, 200);
                        if (task != null)
                        {
                            // remaining is a quarter of the gap between task[3] and task[2]. 86400
                            // is the number of seconds in a day, so days is the whole-day count of
                            // GetTime() + remaining.
                            int remaining = (task[3] - task[2]) / 4;
                            int days = (apdat_.GetTime() + remaining) / 86400;
                            // A positive day count shows the countdown. Otherwise task[4] chooses
                            // between the two closing texts. When GetMatingTask returns null,
                            // nothing is drawn in the footer.
                            if (days > 0)
                            {
                                g.DrawString(MyFormBase.LT("あと<0>日で産まれます", days), 120f, boxY, 2);
                            }
                            else if (task[4] != 0)
                            {
                                g.DrawString("牧場へ向かっています", 120f, boxY, 2);
                            }
                            else
                            {
                                g.DrawString("そろそろ産まれそうです", 120f, boxY, 2);
                            }
                        }
                    }
                    else if (tabId == 0 || tabId == 1)
                    {
                        // A horse with state_ 3 shows the retired message, and no training button
                        // or touch area is added.
                        if (horse.state_ == 3)
                        {
                            g.SetColor(60, 100, 200);
                            g.DrawString("この馬は引退済みです", 120f, boxY, 2);
                        }
                        else
                        {
                            int[] touch = DrawCommand(g, "調教する", 120, boxY, 2, true, 5, true);
                            surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
                        }
                    }
                    else if (tabId == 2)
                    {
                        // In the pedigree tab, a horse in a race shows that race. An adult horse
                        // gets the mating command, greyed when Check(256) is false. A foal shows
                        // its growth time text.
                        if (entry != null)
                        {
                            g.SetColor(60, 100, 200);
                            g.DrawString(MyFormBase.LT("<0>へ参加中", entry.name_), 120f, boxY, 2);
                        }
                        else if (!horse.foal_)
                        {
                            if (!apdat_.Check(256))
                            {
                                g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                            }
                            int[] touch = DrawCommand(g, "種付けを行う", 120, boxY, 2, true, 5, true);
                            surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
                        }
                        else
                        {
                            g.SetColor(60, 100, 200);
                            g.DrawString(horse.GetGrowthTimeText(), 120f, boxY, 2);
                        }
                    }
                    else if (tabId == 3)
                    {
                        g.SetColor(60, 100, 200);
                        g.DrawString(MyFormBase.LT("<0>で売却可能です", MyFormBase.YEN(horse.GetSalePrice())), 120f, boxY, 2);
                    }
                }
                else if (type_ == TYPE_HORSE_SALE)
                {
                    boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
                    boxY = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
                    g.SetColor(60, 100, 200);
                    g.DrawString("金額", wnd[MyFormBase.WNDRET_BOX_LEFT] + 10, boxY);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(MyFormBase.YEN(horse.GetSalePrice()), 130f, boxY, 4);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // The sale command is greyed while the horse is mating.
                    if (horse.CheckMating())
                    {
                        g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                    }
                    int[] touch = DrawCommand(g, "売却する", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 20, boxY, 4, true, 10, true);
                    surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
                }
                else if (type_ == TYPE_HORSE_RETIRE)
                {
                    boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
                    boxY = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // The retire command is greyed for a foal or for a horse that is mating.
                    // Either condition alone sets the grey colour.
                    if (horse.foal_)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                    }
                    if (horse.CheckMating())
                    {
                        g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                    }
                    int[] touch = DrawCommand(g, "引退する", 120, boxY, 2, true, 5, true);
                    surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
                }
                else if (type_ == TYPE_HORSE_ENTRY)
                {
                    boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
                    boxY = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    int[] touch = DrawCommand(g, "設定する", 120, boxY, 2, true, 5, true);
                    surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
                }
                else if (type_ == TYPE_MATE_MALE)
                {
                    boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
                    boxY = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
                    data.EntryData entry = this.entry_;
                    if (entry == null && horse.GetEntryRace() != -1)
                    {
                        entry = apdat_.entryData_[horse.GetEntryRace()];
                    }
                    // Only a horse that is not in a race gets a command. Its label is "cancel
                    // mating" while mating_ is set and "next" otherwise.
                    if (entry == null)
                    {
                        int[] touch = null;
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        if (horse.mating_)
                        {
                            touch = DrawCommand(g, "種付けを中止", 120, boxY, 2, true, 5, true);
                        }
                        else
                        {
                            touch = DrawCommand(g, "次へ", 120, boxY, 2, true, 5, true);
                        }
                        surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
                    }
                    else
                    {
                        g.SetColor(60, 100, 200);
                        g.DrawString(MyFormBase.LT("<0>へ参加中", entry.name_), 120f, boxY, 2);
                    }
                }
                else if (type_ == TYPE_FOAL_GROWTH_STATUS)
                {
                    boxX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
                    boxY = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
                    // The finish button appears only in mode_ 0, once the delayed frame is past
                    // step * 3 + 12 = 72, which means frame_ above 77. From then on, value1_ is
                    // set to 1 on every frame.
                    if (this.mode_ == 0 && frame > step * 3 + 12)
                    {
                        this.value1_ = 1;
                        g.SetColor(30, 30, 30);
                        int[] touch = DrawCommand(g, "完了", 120, boxY, 2, true, 5, true);
                        surface.GameView.AddTouch(g, 2, touch[0], touch[1], touch[2], touch[3]);
                    }
                }
            }
            else
            {
                // Every type not handled above is drawn by _draw3.
                this._draw3(g);
            }
        }
    }
}
