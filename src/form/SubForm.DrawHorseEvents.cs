/*
 * Draws one frame of the sub-form for the dialog chosen by type_. The dialogs are the
 * foal-to-racehorse growth scene with its factor inheritance, race tactics selection, new-game
 * setup and carried-over item choice, the facility powerup item list and its result screen, and
 * the horse accident, death and recovery panels; any other type is passed to _draw6. Most branches
 * draw a window first and lay everything out from the box array it returns. They then register
 * touch regions whose values pack a tag in the upper 16 bits with a row or option index. Animation
 * follows frame_ and loopCounter_ together with shared fields (value1_, value2_, qlist1_, ary1_,
 * ary2_, list5_) that this method reads and in places writes. Each SetClip is paired with a
 * ClearClip, so the order of drawing steps decides what gets masked.
 */
using System;
using bririlin.unity.graph;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;

namespace form {
	public partial class SubForm : MyFormBase {
		/// <summary>
		/// Called once per frame with the target Graphics. The accident, death and recovery
		/// branches return early, drawing nothing and registering no touch, when this form is not
		/// the top form. The recovery branch also advances frame_ and the state in list5_ from
		/// inside drawing, so their speed depends on how often this runs.
		/// </summary>
		void _draw5(Graphics g) {
			// mode_ 0 is the growth animation and its two messages; mode_ 1 is the inheritance
			// scene, whose phase is chosen by value1_ (0 shows the label, 1 fades the grid and
			// slides the parents in, 99 shows the completion footer).
			if (type_ == TYPE_FOAL_GROWTH) {
			    // The returned array is read through the WNDRET_BOX_* indices (left, top, right,
			    // bottom, width), and all positions below are measured from it.
			    int[] box = DrawWindow(g, 218, 170, "仔馬の成長", 8, 8, 8, WNDFLAG_BOX);
    
			    int eventId = eventIds_[0];
			    // Elements 4 and 5 of the sprite info are used as the event picture's width and
			    // height, which size both the mask rectangle and the text below it.
			    int[] eventSprite = resEvents_[eventId].seb[0].GetSprite(2, 0);
			    int eventSpriteWidth = eventSprite[4];
			    int eventSpriteHeight = eventSprite[5];
			    // Centres the picture in the box and shifts it one pixel left: for a box at left
			    // 20 with width 200 and a picture 180 wide, x = 20 + 10 - 1 = 29.
			    int eventSpriteX = box[WNDRET_BOX_LEFT] + (box[WNDRET_BOX_WIDTH] - eventSpriteWidth) / 2 - 1;
			    int eventSpriteY = box[WNDRET_BOX_TOP] + 2;
			    resEvents_[eventId].seb[0].DrawFrame(g, eventSpriteX, eventSpriteY, resEvents_[eventId].img, 2);
    
			    // マスク開始
			    g.SetClip(eventSpriteX + 1, eventSpriteY, eventSpriteWidth - 1, eventSpriteHeight);
    
			    // The horse is anchored at x 120, half of the 240-pixel clip width used for the
			    // text wipes, with its feet 5 pixels above the picture's bottom edge. The text
			    // starts 12 pixels below the picture.
			    int horsePosX = 120;
			    int horsePosY = eventSpriteY + eventSpriteHeight - 5;
			    int textLayoutPosY = eventSpriteY + eventSpriteHeight + 12;
			    // On the frame timeline, frames 0–56 draw the foal poses, frames 57–62 draw no
			    // horse while the burst effect covers the change, and frames 63 onward draw the
			    // adult poses.
			    if (mode_ == 0) {
			    	// 体が成長
			    	if (frame_ < 57) {
	                    // Each horse is two layered DrawHorse calls: a base layer held on frame 0
	                    // and an overlay animated by loopCounter_, both with direction 1.
	                    apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 14, apdat_.GetHorseFrame(14, 0, 1));
	                    apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 16, apdat_.GetHorseFrame(16, loopCounter_, 1));
	                } else if (63 <= frame_) {
			    		// 成体になった
			    		apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 0, apdat_.GetHorseFrame(0, 0, 1));
	                    apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 2, apdat_.GetHorseFrame(2, loopCounter_, 1));
			    	}
			    	
		    		// -1 means no overlay. During frames 15–17 the overlay shows frame 0 and
		    		// during 18–20 frame 1. From frame 21 it alternates between frames 2 and 3,
		    		// flipping faster as time goes on.
		    		int barefootFrame = -1;
	                if (frame_ < 57) {
	                    int progress = 0;
	                    // progress accumulates the thresholds 15, 18 and 21 through the chained
	                    // conditions, so it holds 21 when the final else branch runs.
	                    if (frame_ < (progress += 15)) {
	                        // 何もしない
	                        barefootFrame = -1;
	                    } else if (frame_ < (progress += 3)) {
	                        barefootFrame = 0;
	                    } else if (frame_ < (progress += 3)) {
	                        barefootFrame = 1;
	                    } else {
	                        // t counts from frame 21. For t 0–17 the overlay flips every 3 frames,
	                        // for t 18–29 every 2 frames, and after that every frame. At frame_
	                        // 40, t is 19 and (19-18)/2%2 = 0, which gives frame 2; at frame_ 56,
	                        // t is 35, 35-30 = 5 and 5%2 = 1, which gives frame 3.
	                        barefootFrame = frame_ - progress;
	                        if (barefootFrame < 18) {
	                            barefootFrame =  2 + barefootFrame / 3 % 2;// 3
	                        } else if (barefootFrame < 18 + 12) {
	                            barefootFrame = 2 + (barefootFrame - 18) / 2 % 2;// 2
	                        } else {
	                            barefootFrame = 2 + (barefootFrame - 18 - 12) / 1 % 2;// 1
	                        }
	                    }
	                }
	                // The overlay is offset 1 pixel right and 2 down from the horse anchor and is
	                // still inside the picture mask.
	                if (barefootFrame != -1) {
	                    apdat_.resFarm_.DrawSeb(g, horsePosX + 1, horsePosY + 2, 48, barefootFrame);
	                }
	                // Frames 57–64 play four burst frames, each held for two ticks: (frame_-57)/2
	                // runs 0, 0, 1, 1, 2, 2, 3, 3.
	                if (57 <= frame_ && frame_ < 65) {
	                    apdat_.resFarm_.DrawSeb(g, horsePosX, horsePosY + 2, 49, (frame_ - 57) / 2);
	                }
	                // Removes the picture mask so the text below is not cut off by it.
	                g.ClearClip();

                    // Both messages appear as a top-down wipe: the clip height grows 3 pixels per
                    // frame, capped at 240. The first message names the horse and the second names
                    // its bloodline from bloodData_.
                    if (frame_ < 65) {
                        // 競走馬の成長
                        int value = frame_;
                        // At frame_ 0 the clip has height 0 and nothing shows; at frame_ 10 it is
                        // 30 pixels tall.
                        g.SetClip(0, textLayoutPosY, 240, AppData.ClampMax(value * 3, 240));
                        TextLayout.Draw(g, LT("…おや！？<br><co=60,100,200><0></co>のようすが…！", horse_.name_), eventSpriteX, textLayoutPosY, eventSpriteWidth, 28, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                        g.ClearClip();
                    } else {
                        int value = frame_ - 65;
                        // Holds only on frame 65 itself, so value1_ becomes 1 exactly once, when
                        // the second message starts.
                        if (value == 0) {
                            value1_ = 1;
                        }
                        g.SetClip(0, textLayoutPosY, 240, AppData.ClampMax(value * 3, 240));
                        TextLayout.Draw(g, LT("なんと!! <co=60,100,200><0></co>の<br>競走馬へ成長を遂げました!!", apdat_.bloodData_[horse_.blood_].name_), eventSpriteX, textLayoutPosY, eventSpriteWidth, 28, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                        g.ClearClip();
                        // 次へアイコン
                        if (10 <= value) {
                            // The next icon appears from 10 frames into the second message, cycles
                            // with loopCounter_ modulo its frame count, and sets value2_ to 1 on
                            // every frame from then on.
                            apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 10, box[WNDRET_BOX_BOTTOM] - 8, 4, loopCounter_ % apdat_.resCom_.seb[4].GetMaxFrame());
                            value2_ = 1;
                        }
                    }
			    } else if (mode_ == 1) {
			    	// In mode 1 the horse is always drawn as an adult, with no growth timeline.
			    	apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 0, apdat_.GetHorseFrame(0, 0, 1));
                    apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 2, apdat_.GetHorseFrame(2, loopCounter_, 1));
	                
	                // 128 is the peak blend weight, so highlights reach roughly half opacity.
	                const int HIGHLIGHT_ALPHA = 128;

	                // 因子の受け継ぎ
	                if (value1_ == 0) {
	                    // Label phase (value1_ 0): a black bar fades in over frames 0–4, stays
	                    // through frame 25 and then fades out over 5 frames. Its text is drawn
	                    // only during frames 5–25, while the bar is at full weight.
	                    int labelPosY = eventSpriteY + 20;
		                // 背景
		                int alpha = HIGHLIGHT_ALPHA;
		                int curAlpha = alpha;
		                if (frame_ < 5) {
		                    curAlpha = Graph.Easing(0, alpha, 5, frame_);
		                } else if (frame_ > 25) {
		                    curAlpha = Graph.Easing(alpha, 0, 5, frame_ - 25);
		                }
		                // The two blend weights always sum to 255; calling SetRenderMode with no
		                // arguments afterwards puts back the normal mode for later drawing.
		                g.SetRenderMode(1, curAlpha, 255 - curAlpha);
		                g.SetColor(0, 0, 0);
		                // The bar spans x 65 to 174, so its midpoint is 120, where the label is
		                // drawn with anchor 2.
		                g.FillRect(65, labelPosY, 110, 16);
		                g.SetRenderMode();
		                
			            if (5 <= frame_ && frame_ <= 25) {
			                g.SetColor(255, 255, 255);
			                g.DrawString("因子の受け継ぎ", 120, labelPosY + 2, 2);
			            }
	                }
		            
		            // The parents slide in to these inner edges, 3 pixels inside each side of the
		            // picture.
		            int barnessLeft = eventSpriteX + 3;
		            int barnessRight = eventSpriteX + eventSpriteWidth - 3;
   		            // The grid is drawn whenever value1_ is at least 1. Its cell size comes from
   		            // the x spacing of the first two qlist1_ points, so qlist1_ needs at least two
   		            // evenly spaced entries. For example, points at x 100 and 115 give 16-pixel
   		            // cells.
   		            if (value1_ >= 1) {
		                int alpha = HIGHLIGHT_ALPHA;
		                int curAlpha = alpha;
		                // Only in phase 1 does the grid fade in over 5 frames; in later phases it
		                // stays at full weight.
		                if (value1_ == 1) {
			                if (frame_ < 5) {
			                    curAlpha = Graph.Easing(0, alpha, 5, frame_);
			                }
		                } 
		                
		                int size = qlist1_[1][0] - qlist1_[0][0] + 1;
		                g.SetRenderMode(1, curAlpha, 255 - curAlpha);
			            for (int i = 0; i < qlist1_.Length; i++) {
		                    g.SetColor(0, 0, 255);
		                    // Each qlist1_ entry holds a cell centre: [0] is an absolute x and [1]
		                    // is a y relative to the picture top.
		                    int x = qlist1_[i][0] - size / 2;
		                    int y = eventSpriteY + qlist1_[i][1] - size / 2;
		                    int right = x + size - 1;
		                    int bottom = y + size - 1;
		                    g.DrawLine(x, y, right, y, 1);
		                    g.DrawLine(x, bottom, right, bottom, 1);
		                    // Every cell draws its top, bottom and right edges, but only the first
		                    // draws a left edge, because each later cell's left edge is the
		                    // previous cell's right edge.
		                    if (i == 0) {
		                        g.DrawLine(x, y + 1, x, bottom - 1, 1);
		                    }
		                    g.DrawLine(right, y + 1, right, bottom - 1, 1);
		                }
		                g.SetRenderMode();
		            }
		            // 因子
		            if (ary1_ != null) {
		                // Each ary1_ entry is {factor arg, factor arg, absolute x, y offset from
		                // the first grid row}. Walking from last to first leaves earlier entries
		                // painted on top.
		                for (int i = ary1_.Size() - 1; i >= 0; i--) {
		                    int[] used = (int[]) ary1_.ElementAt(i);
		                    int x = used[2];
		                    int y = eventSpriteY + qlist1_[0][1] + used[3];
		                    apdat_.DrawFactor(g, x, y, used[0], used[1], 34);
		                }
		            }
		            
		            // In mode 1 the picture mask set before the mode switch is still active up to
		            // here, so the grid and factors are clipped to the picture.
		            g.ClearClip();
		            
		            // 演出
		            if (ary2_ != null) {
			            for (int i = ary2_.Size() - 1; i >= 0; i--) {
						    int[] effect = (int[]) ary2_.ElementAt(i);
						    int x = effect[1];
						    int y = eventSpriteY + qlist1_[0][1] + effect[2];
						    if (effect[0] == 0) {
							    apdat_.resFarm_.DrawSeb(g, x, y, 51, effect[3]);
							    if (++effect[3] >= apdat_.resFarm_.seb[51].GetMaxFrame()) {
								    ary2_.RemoveElementAt(i);
							    }
						    } else {
								apdat_.resFarm_.DrawSeb(g, x, y, 50, effect[3]);
							    if (++effect[3] >= apdat_.resFarm_.seb[50].GetMaxFrame()) {
								    ary2_.RemoveElementAt(i);
							    }
						    }
					    }
		            }
		            	            
		            // Sets the picture mask again so the parents sliding in from outside are cut
		            // at the picture edges.
		            g.SetClip(eventSpriteX + 1, eventSpriteY, eventSpriteWidth - 1, eventSpriteHeight);
		            
		            if (value1_ >= 1) {
			            data.HorseData father = horse_.GetParent(true);
			            data.HorseData mother = horse_.GetParent(false);
			            // In phase 1 the parents use pose 3 for the first 24 frames and pose 2
			            // afterwards, the same frame their slide ends.
			            int parentPranceFrame = 2;
			            if (value1_ == 1 && frame_ < 24) {
				            parentPranceFrame = 3;
			            }
			            // The father starts 24 pixels left of barnessLeft and moves 1 pixel per
			            // frame: ClampMax(-24 + frame_, 0) is -24 at frame 0 and 0 from frame 24
			            // on. In later phases he stays at the edge.
			            int parentOffsetX = barnessLeft;
			            if (value1_ == 1) {
			                parentOffsetX += AppData.ClampMax(-24 + frame_, 0);
			            }
			            apdat_.DrawHorse(g, parentOffsetX, horsePosY, father, 0, apdat_.GetHorseFrame(0, 0, 1));
                        apdat_.DrawHorse(g, parentOffsetX, horsePosY, father, parentPranceFrame, apdat_.GetHorseFrame(parentPranceFrame, loopCounter_, 1));
			            parentOffsetX = barnessRight;
			            if (value1_ == 1) {
			                // The mother mirrors this from the right: ClampMin(24 - frame_, 0)
			                // goes from 24 down to 0 by frame 24.
			                parentOffsetX += AppData.ClampMin(24 - frame_, 0);
			            }
			            // The mother is drawn with direction 5 and the father with 1, the same two
			            // values the recovery scene uses for its two headings.
			            apdat_.DrawHorse(g, parentOffsetX, horsePosY, mother, 0, apdat_.GetHorseFrame(0, 0, 5));
                        apdat_.DrawHorse(g, parentOffsetX, horsePosY, mother, parentPranceFrame, apdat_.GetHorseFrame(parentPranceFrame, loopCounter_, 5));
		            }
		            
		            g.ClearClip();

		            // The qlist2_ slots form two columns of three rows: i/3 picks the column from
		            // the two-way split of the box and i%3 the row, 15 pixels apart. Element 0 of
		            // the returned area is used as the left edge and element 1 as the right edge.
		            for (int i = 0; i < qlist2_.Length; i++) {
			            int[] area = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT] + 5, box[WNDRET_BOX_RIGHT] - 5, 5, i / 3, 2);
			            int y = eventSpriteY + eventSpriteHeight + 5 + (i % 3) * 15;
			            g.SetColor(200, 200, 200);
			            g.DrawRect2(area[0], y, area[1] - area[0] + 1, 16);
			            // 因子アイコンの外枠
			            g.DrawRect2(area[0], y, 16, 16);
			            
			            // A slot whose [0] is -1 is drawn as an empty frame. Otherwise the icon is
			            // clipped to the 14×14 inside of its 16-pixel frame, centred at +8, with
			            // its explanation text to the right.
			            if (qlist2_[i][0] != -1) {
				            // 因子アイコンをマスク
				            g.SetClip(area[0] + 1, y + 1, 14, 14);
				            apdat_.DrawFactor(g, area[0] + 8, y + 8, qlist2_[i][0], qlist2_[i][1], 34);
				            g.ClearClip();
				            g.SetColor(60, 100, 200);
				            g.DrawString2(LF("10,,+1"), data.BloodData.GetFactorFullExplain(qlist2_[i][0], qlist2_[i][1]), area[0] + 16 + 4, y + 3);
				        }
				        
		            }
		            
		            // 受け継ぎ終了
		            if (value1_ == 99) {
		                // The completion text is centred on column 1 (element 2 of the area is
		                // used as its centre x) at the third row's offset of 30, plus 4 pixels.
		                int[] px = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT] + 5, box[WNDRET_BOX_RIGHT] - 5, 5, 1, 2);
		                g.SetColor(60, 100, 200);
		                g.DrawString("完了しました", px[2], eventSpriteY + eventSpriteHeight + 5 + 30 + 4, 2);
		                apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 10, box[WNDRET_BOX_BOTTOM] - 8, 4, loopCounter_ % apdat_.resCom_.seb[4].GetMaxFrame());
		            }
			    }
			    // Registered on every frame of the growth dialog, in both modes.
			    surface.GameView.AddTouch(2);
			} else if (type_ == TYPE_TACTICS) {
	            // 戦法セレクト
	            Font font = g.GetFont(null);
	            // The three tab-separated parts fill the <0>, <1> and <2> placeholders: track
	            // name, track type name and course length.
	            string title = LT("<0> <1><2>m", track_.name_ + "\t" + main.AppData.TRACKNAME[entry_.GetTrackType()] + "\t" + entry_.GetCourseMeter());
	            int titleWidth = font.StringWidth(title);
	            int spaceWidth = font.StringWidth(" ");
	            // The title is padded on the left with enough spaces to cover the width beyond 158
	            // pixels, by ceiling division. A 180-pixel title with 4-pixel spaces gets (22 + 3)
	            // / 4 = 6 spaces. When the title is narrower than that, the count is 0 or negative
	            // and no spaces are added.
	            int spaceNum = (titleWidth - 158 + (spaceWidth - 1)) / spaceWidth;
	            for (int i = 0; i < spaceNum; i++) {
	                title = " " + title;
	            }
	            // The window grows 19 pixels per row, the same step the row loop uses.
	            int[] box = DrawWindow(g, 228, 85 + qlist1_.Length * 19, title, 4, 24, 37, WNDFLAG_BOX);

	            int left = box[WNDRET_BOX_LEFT] + 10;
	            int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
	            int x = box[WNDRET_BOX_RIGHT] - 50;
	            g.SetColor(60, 100, 200);
	            g.DrawString("人気", box[WNDRET_BOX_LEFT] + 110 - 2, y);
	            g.DrawString("脚質", x, y, 4);
	            g.DrawString("戦法", box[WNDRET_BOX_RIGHT] - 12, y, 4);
	            y = box[WNDRET_BOX_TOP] + 8;
	            // In a qlist1_ row, [0] equal to 1 marks a row that gets touch regions and black
	            // text; [1] indexes apdat_.horseData_, [2] is the rider passed to DrawHorse, and
	            // [6] is shown plus one under the popularity header. list1_[select_] gives the
	            // selected row.
	            for (int i = 0; i < qlist1_.Length; i++) {
	                int[] row = qlist1_[i];
	                bool isHorse = row[0] == 1;
	                int index = row[1];
	                data.HorseData horseData = (data.HorseData) apdat_.horseData_.ElementAt(index);
	                bool isSelect = list1_[select_] == i;

                    // Seb 82 frame i is the row's badge, so badge frames follow row order.
                    apdat_.resCom_.DrawSeb(g, left - 3, y - 2, 82, i);
	                
	                int textLayoutPosX = left - 3 + 20;
	                // The name column runs from just after the badge to 5 pixels before the
	                // popularity column, which starts at box left + 120.
	                int textLayoutWidth = box[WNDRET_BOX_LEFT] + 110 + 10 - 5 - textLayoutPosX;
	                int color = Graphics.GetColorOfRGB(128, 128, 128);
	                if (isHorse) {
	                    color = AppData.COLOR_FONT_BLACK;
	                }
	                if (isSelect) {
	                    g.SetColor(AppData.COLOR_SELECT_BG);
	                    g.FillRect(textLayoutPosX - 1, y - 1, textLayoutWidth + 2, 14);
	                    color = AppData.COLOR_SELECT_TEXT;
	                }
	                g.SetColor(color);
	                TextLayout.Draw(LF("10,,+1"), g, horseData.name_, textLayoutPosX, y, textLayoutWidth, 12, g.GetColor(), 0, 32);
	                
	                if (isHorse) {
	                    // The touch value packs tag 2 with the row's position as found by
	                    // searching list1_ for i.
	                    surface.GameView.AddTouch(g, 3, textLayoutPosX - 1, y - 1, textLayoutWidth + 2, 14, 2 << 16 | main.Util.Search(list1_, i));
	                }
	                
	                g.DrawString(LF("10,,+1"), row[6] + 1, box[WNDRET_BOX_LEFT] + 110 + 10, y);
	                
	                // 脚質
	                int tacticsPosX = x - 7;
	                // Four pips are drawn from x-7 leftward in 5-pixel steps, and pip j is lit
	                // when it equals tactics_, so tactic 0 is the rightmost pip.
	                for (int j = 0; j < 4; j++) {
	                    apdat_.resCom_.DrawSeb(g, tacticsPosX, y + 2, 95, 0);
	                    if (j == horseData.tactics_) {
	                        apdat_.resCom_.DrawSeb(g, tacticsPosX, y + 2, 95, 1);
	                    }

	                    tacticsPosX-=5;
	                }
	                
	                // 戦法
	                int centerPosX = box[WNDRET_BOX_RIGHT] - 12;
	                int rightPosX = centerPosX - 24;
	                if (isSelect) {
	                	DrawSelect(LF("10,,+1"), g, LT(data.HorseData.TACTICSNAMES[horseData.tactics_]).Trim(), rightPosX + (centerPosX - rightPosX) / 2, y, 2, true, false);
	                } else {
		                g.SetColor(color);
		                g.DrawString(LF("10,,+1"), LT(data.HorseData.TACTICSNAMES[horseData.tactics_]).Trim(), rightPosX + (centerPosX - rightPosX) / 2, y, 2);
	                }
	                if (isHorse) {
	                	// Wraps within 0–3: tactic 0 gives previous 3 and next 1; tactic 3 gives
	                	// previous 2 and next 0.
	                	int prevTactics = (horseData.tactics_ - 1 + 4) % 4;
	                	int nextTactics = (horseData.tactics_ + 1 + 4) % 4;
	                	// loopCounter_/6%2 switches between 0 and 1 every 6 ticks, moving both
	                	// arrows one pixel outward and back.
	                	int leftOffsetX = rightPosX - 6 - loopCounter_ / 6 % 2 - 3;
		                // The left arrow's extra value is 21 in the upper bits joined with the
		                // horse index and the next tactic; the right arrow carries the previous
		                // tactic. The margins widen each hit area on its outer side.
		                surface.GameView.AddTouch(g, 25, leftOffsetX, y + 6, apdat_.resCom_.seb[5]
		                , 3, 2 << 16 | main.Util.Search(list1_, i), bririlin.unity.surface.TouchOption.Create().Margin(50, 5, 20, 20).ExtendValues(21 << 16 | BitUtil.Join((sbyte) index, (sbyte) nextTactics)));
		                leftOffsetX = centerPosX + 2 + loopCounter_ / 6 % 2 + 3;
		                surface.GameView.AddTouch(g, 26, leftOffsetX, y + 6, apdat_.resCom_.seb[5]
		                , 1, 2 << 16 | main.Util.Search(list1_, i), bririlin.unity.surface.TouchOption.Create().Margin(5, 50, 20, 20).ExtendValues(21 << 16 | BitUtil.Join((sbyte) index, (sbyte) prevTactics)));
	                }
	                
	                y += 19;
	            }

	            // 選択している馬を大きく表示
	            int[] selected = qlist1_[list1_[select_]];
	            int selectedIndex = selected[1];
	            int rider = selected[2];
	            data.HorseData selectedHorse = (data.HorseData) apdat_.horseData_.ElementAt(selectedIndex);
	            apdat_.DrawHorse(g, box[WNDRET_BOX_LEFT] + 15, box[WNDRET_BOX_TOP] - 5, selectedHorse, 0, apdat_.GetHorseFrame(0, loopCounter_, 1), rider);
	            apdat_.DrawHorse(g, box[WNDRET_BOX_LEFT] + 15, box[WNDRET_BOX_TOP] - 5, selectedHorse, 2, apdat_.GetHorseFrame(2, loopCounter_, 1), rider);
	            
	            y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
	            int statusRight = box[WNDRET_BOX_RIGHT] - 38;
	            int[] statusIds = data.HorseData.MAIN_STATUS;
	            // Status icons share the width from box left to 38 pixels before the right edge,
	            // which leaves room for the track aptitude icon. An icon value of -1 draws only
	            // the number.
	            for (int i = 0; i < statusIds.Length; i++) {
	                int[] px = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT], statusRight, 7, i, statusIds.Length);
	                int statusId = statusIds[i];
	                
	                int icon = data.HorseData.GetStatusIcon(statusId);
	                if (icon != -1) {
                        apdat_.resCom_.DrawSeb(g, px[0], y - 1, 74, icon);
	                }
	                apdat_.DrawNumImage(g, 60, selectedHorse.GetStatus(statusId), px[1], y + 1, 0, 4);
	            }
	            
	            // 適性
	            int trackType = 13 + entry_.GetTrackType();
	            int trackIcon = data.HorseData.GetStatusIcon(trackType);
	            if (trackIcon != -1) {
                    apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 30, y - 1, 74, trackIcon);
	            }
                apdat_.resCom_.DrawSebAnchor(g, box[WNDRET_BOX_RIGHT] + 3, y - 2, 43, selectedHorse.GetStatusCompati(trackType), 4);

                y += 18;
	            g.SetColor(60, 100, 200);
	            g.DrawString(data.HorseData.TACTICSEXPLAIN[selectedHorse.tactics_], 120, y, 2);
			} else if (type_ == TYPE_NEWGAME) {
				// Mode 0 is the setup page, with rows 0 farm name, 1 harness colour, 2 silks and 3
				// the start button; any other mode is the item carry-over page.
				if (mode_ == 0) {
		            int w = 198;
		            int h = 176;
		            int[] box = DrawWindow(g, w, h, "ニューゲーム", 8, 24, 21, WNDFLAG_BOX);
		            int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
		            const int ROW0 = 0;
		            const int ROW1 = 1;
		            const int ROW2 = 2;
		            const int ROW3 = 3;
		            y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
		            // ラベル
		            string label = LT("↑↓で移動 ");
		            if (select_ == ROW0) {
		                label += LT("タッチで変更");
		            } else if (select_ == ROW1) {
		                label += LT("←→ｷｰで変更");
		            } else if (select_ == ROW2) {
		                label += LT("←→ｷｰで変更");
		            } else if (select_ == ROW3) {
		                label += LT("タッチでｽﾀｰﾄ");
		            }
		            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		            g.DrawString(label, 120, y, 2);
		            
		            y = box[WNDRET_BOX_TOP] + 10;
		            // 色
		            if (horse_.bridleColor_ != value1_) {
			            horse_.bridleColor_ = value1_;
			            horse_.UpdatePaintInfo();
		            }
		            if (chara_.body_[0] != value2_) {
			            chara_.body_[0] = chara_.body_[1] = value2_;
		            }
		            // px is the centre of the box's left half, where the preview horse and rider
		            // stand; optionPosX is the centre of the right half, where the options go.
		            int rightLeft = box[WNDRET_BOX_LEFT] + box[WNDRET_BOX_WIDTH] / 2;
		            int optionPosX = rightLeft + (box[WNDRET_BOX_RIGHT] - rightLeft) / 2;
		            int py = y + 6;
		            int px = box[WNDRET_BOX_LEFT] + (rightLeft - box[WNDRET_BOX_LEFT]) / 2; 
		            int horseY = box[WNDRET_BOX_BOTTOM] - 11 - 34;
					apdat_.DrawHorse(g, px, horseY, horse_, 0, apdat_.GetHorseFrame(0, frame_, 1), chara_.id_);
					apdat_.DrawHorse(g, px, horseY, horse_, 3, apdat_.GetHorseFrame(3, frame_, 1), chara_.id_);
		            horseY += 38;
					apdat_.DrawHuman(g, px, horseY, 2, apdat_.GetBodyFrame(2, frame_), chara_.id_);

		            // The loop covers rows 0–2; the row 3 start command is drawn after it at the
		            // footer.
		            for (int i = 0; i < 3; i++) {
		                if (i == ROW0) {
							g.SetColor(60, 100, 200);
							g.DrawString("牧場名", box[WNDRET_BOX_LEFT] + 15, py);
							g.SetColor(30, 30, 30);
				            // DrawCommand returns the drawn rectangle as {x, y, width, height},
				            // and that rectangle becomes the touch region.
				            int[] command = DrawCommand(g, text_, box[WNDRET_BOX_RIGHT] - 15 - 86, py, 86, 2, select_ == ROW0, select_ == ROW0);
				            surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3], 2 << 16 | i, bririlin.unity.surface.TouchOption.Create(256));
				            py += 28;
		                } else if (i == ROW1) {
							g.SetColor(60, 100, 200);
							g.DrawString("馬具色", optionPosX, py, 2);
							py += 14;
							g.SetColor(30, 30, 30);
							int width = 26;
							// The colour name box widens from 26 to 38 pixels when the form is not
							// in Japanese mode.
							if (!MyFormBase.Jp()) {
						    	width = 38;
						    }
				            int[] command = DrawCommand(g, data.HorseData.HARNESSCOLORNAMES[value1_], optionPosX - width / 2, py, width, 2, select_ == ROW1, false);
				            // The arrows bounce by frame_%20/5, stepping 0–3 pixels outward. Each
				            // touch carries 18 in the upper bits and the neighbouring harness
				            // index, wrapped to 0–8: value1_ 0 gives 8 on the left and 1 on the
				            // right.
				            surface.GameView.AddTouch(g, 25, optionPosX - 22 - frame_ % 20 / 5 - 4, py + 5, apdat_.resCom_.seb[5]
				            , 3, 2 << 16 | i, bririlin.unity.surface.TouchOption.Create().Margin(50, 5, 20, 5).ExtendValues(18 << 16 | (value1_ - 1 + 9) % 9));
				            surface.GameView.AddTouch(g, 26, optionPosX + 17 + frame_ % 20 / 5 + 5, py + 5, apdat_.resCom_.seb[5]
				            , 1, 2 << 16 | i, bririlin.unity.surface.TouchOption.Create().Margin(5, 50, 20, 5).ExtendValues(18 << 16 | (value1_ + 1 + 9) % 9));

							py += 18;
		                } else if (i == ROW2) {
							g.SetColor(60, 100, 200);
							g.DrawString("勝負服", optionPosX, py, 2);
							py += 14;
							g.SetColor(30, 30, 30);
				            // Silks are stored from 0 and shown from 1. Their arrows carry tag 19
				            // with the index wrapped to 0–15.
				            int[] command = DrawCommand(g, java.lang.JString.ValueOf(value2_ + 1), optionPosX - 13, py, 26, 2, select_ == ROW2, false);
				            surface.GameView.AddTouch(g, 25, optionPosX - 22 - frame_ % 20 / 5 - 4, py + 5, apdat_.resCom_.seb[5]
				            , 3, 2 << 16 | i, bririlin.unity.surface.TouchOption.Create().Margin(50, 5, 20, 5).ExtendValues(19 << 16 | (value2_ - 1 + 16) % 16));
				            surface.GameView.AddTouch(g, 26, optionPosX + 17 + frame_ % 20 / 5 + 5, py + 5, apdat_.resCom_.seb[5]
				            , 1, 2 << 16 | i, bririlin.unity.surface.TouchOption.Create().Margin(5, 50, 20, 5).ExtendValues(19 << 16 | (value2_ + 1 + 16) % 16));
							py += 18;
		                }
		            }
		            y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
		            int[] startCommand = null;
		            // With no items to carry over, the footer starts the game directly; otherwise
		            // it reads as going on to the item page.
		            if (takeItemTable_.Length == 0)  {
			            startCommand = DrawCommand(g, "ｹﾞｰﾑをｽﾀｰﾄする", 120, y, 2, select_ == ROW3, 1, select_ == ROW3);
		            } else {
			            startCommand = DrawCommand(g, "次へ", 120, y, 2, select_ == ROW3, 1, select_ == ROW3);
		            }
		            surface.GameView.AddTouch(g, 2, startCommand[0], startCommand[1], startCommand[2], startCommand[3], 2 << 16 | ROW3, bririlin.unity.surface.TouchOption.Create(2));
		        } else {
			        // 持ってゆくアイテム選択
			        int w = 198;
					int h = 176;
		            int[] box = DrawWindow(g, w, h, "アイテムの引き継ぎ", 8, 24, 21, WNDFLAG_BOX, page_, pagesNum_);
		            int left = box[WNDRET_BOX_LEFT] + 10;
		            int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
		            y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
		            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		            // The count shown is takeItemTotal_[1] minus takeItemTotal_[0].
		            g.DrawString2(LT("残り <0>個 持っていけます", takeItemTotal_[1] - takeItemTotal_[0]), 120, y, 2);

		            y = box[WNDRET_BOX_TOP] + 10;
		            
		            // int.MaxValue means no row on this page is selected, for example when
		            // takeItemSelect_ is 6, the start button.
		            int selectIconX = int.MaxValue;
		            int selectIconY = 0;
		            // Each page shows six slots starting at page_*6. Slots past the end of
		            // takeItemTable_ still get a touch region and can be highlighted, but draw no
		            // item.
		            int beginIndex = page_ * 6;
		            for (int i = 0; i < 6; i++) {
			            int index = beginIndex + i;
			            int color = Graphics.GetColorOfRGB(30, 30, 30);
			            if (takeItemSelect_ == i) {
				            g.SetColor(AppData.COLOR_SELECT_BG);
	                        // The last two arguments are used as the right and bottom coordinates
	                        // rather than a width and height.
	                        g.FillRectPoint(left + 20 - 1, y - 1, box[WNDRET_BOX_RIGHT] - 10, y + 12 + 1);
	                        selectIconX = left - 12;
	                        selectIconY = y;
	                        color = AppData.COLOR_SELECT_TEXT;
			            }

						int textX = left + 20;
				        // The touch value carries the slot's position on the page, 0–5, not the
				        // item index.
				        surface.GameView.AddTouch(g, 3, left, y - 1, box[WNDRET_BOX_RIGHT] - 10 - left + 2, 14, 15 << 16 | i);
			            if (index < takeItemTable_.Length) {
				            data.ItemData itemData = apdat_.itemData_[takeItemTable_[index]];
				            apdat_.resCom_.DrawSeb(g, left, y - 2, 8, itemData.GetIcon());
				            g.SetColor(color);
				            g.DrawString(LF("10,,+1"), itemData.name_, textX, y);

							// 選択チェック
				            if (takeItemCheck_[index]) {
					            apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 10 - 15, y, 76);
				            }
			            }
			            y += 17;
		            }
		            
		            if (selectIconX != int.MaxValue) {
			            // The cursor is drawn after the loop so it sits on top of the highlight.
			            apdat_.resCom_.seb[1].Draw(g, selectIconX, selectIconY, apdat_.resCom_.img);
		            }
		            
		            y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
		            g.SetColor(30, 30, 30);
		            int[] startCommand = DrawCommand(g, "ｹﾞｰﾑをｽﾀｰﾄする", 120, y, 2, takeItemSelect_ == 6, 1, takeItemSelect_ == 6);
		            surface.GameView.AddTouch(g, 2, startCommand[0], startCommand[1], startCommand[2], startCommand[3], 15 << 16 | 6);
				}
			} else if (type_ == TYPE_POWERUP_FACIITEM) {
				int h = 186;
	            int[] box = DrawWindow(g, 218, h, "アイテムの一覧", 8, 24, 21, WNDFLAG_BOX, page_, pagesNum_);
	            int left = box[WNDRET_BOX_LEFT] + 10;
	            int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
	            // The list shows 5 rows at a time, beginning at scrollValue_.
	            DrawScroll(g, box, list1_.Length, 5, 0, 2 << 16);

	            y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
	            g.SetColor(60, 100, 200);
	            g.DrawString(LT("<0> と",chipModel_.name_), box[WNDRET_BOX_LEFT] + 5, y, 17);
	            g.DrawString("所有", box[WNDRET_BOX_RIGHT] - 10, y, 4);
	            g.DrawString("効果", box[WNDRET_BOX_RIGHT] - 55, y, 4);

	            // 所有数
	            int right = box[WNDRET_BOX_RIGHT] - 10;
	            y = box[WNDRET_BOX_TOP] + 9;
	            for (int j = 0; j < 5; j++) {
	                int index = scrollValue_ + j;
	                if (select_ == index) {
	                    // When select_ points past the list, the highlight starts at the row's
	                    // left edge instead of after the icon column.
	                    int px = select_ >= list1_.Length ? left : left + 20;
	                    g.SetColor(AppData.COLOR_SELECT_BG);
	                    g.FillRect(px - 1, y - 1, right - px + 2, 14);
	                }
	                
	                if (index < list1_.Length) {
						int textX = left + 20;
				        surface.GameView.AddTouch(g, 11, textX - 1, y - 1, box[WNDRET_BOX_RIGHT] - 10 - textX + 2, 14, 2 << 16 | index, bririlin.unity.surface.TouchOption.Create(16));
	                	data.ItemData itemData = apdat_.itemData_[list1_[index]];
			            apdat_.DrawIcon(g, left, y, itemData.GetIcon());

	                    // An out-of-stock item is always grey, even when it is selected.
	                    if (itemData.stock_ == 0) {
	                        g.SetColor(128, 128, 128);
	                    } else if (select_ == index) {
	                        g.SetColor(AppData.COLOR_SELECT_TEXT);
	                    } else {
	                        g.SetColor(AppData.COLOR_FONT_BLACK);
	                    }
	                    g.DrawString(LF("10,,+1"), itemData.name_, left + 20, y, 17);
	                    g.DrawString(LF("10,,+1"), LT("<0>個", itemData.stock_), box[WNDRET_BOX_RIGHT] - 10, y, 4);

	                    string value = "？";
	                    int rank = -1;
	                    // The effect column shows "？" unless the item has been used on this model
	                    // or its effect has been found. Rank 0 is always red. Other ranks are grey
	                    // (1) or blue only on unselected rows, so a selected row keeps its text
	                    // colour.
	                    if (chipModel_.itemUseNum_[itemData.id_] > 0 || chipModel_.itemUseFind_[itemData.id_]) {
		                    rank = chipModel_.GetPowerupRank(mapchip_ != null ? mapchip_.GetBuilding() : null, itemData);
	                   	}
	                    if (rank != -1) {
						    if (rank == 0) {
						        g.SetColor(255, 0, 0);
						    } else if (select_ != index) {
								if (rank == 1) {
								    g.SetColor(128, 128, 128);
								} else {
								    g.SetColor(0, 0, 255);
								}
						    }
						    value = data.ChipModel.POWERUP_RANK_NAME[rank];
	                    }
	                    g.DrawString(LF("10,,+1"), value, box[WNDRET_BOX_RIGHT] - 55 - 12, y, 2);
   		            }

		            // スクロール
	                if (select_ == index) {
	                    apdat_.resCom_.seb[1].Draw(g, left - 10, y + 6, apdat_.resCom_.img);
	                }

	                y += 16;
	            }

	            // 下は説明
	            y = box[WNDRET_BOX_BOTTOM] - 21 - 16;
	            // 説明
	            g.SetColor(AppData.COLOR_RULED_LINE);
	            g.DrawLine(box[WNDRET_BOX_LEFT] + 2, y, box[WNDRET_BOX_RIGHT] - 3, y, 1);
	            y += 4;
	            data.ItemData selectedItem = null;
	            // With select_ past the list there is no selected item, so no explanation or use
	            // count is drawn.
	            if (select_ < list1_.Length) {
		            selectedItem = apdat_.itemData_[list1_[select_]];
	            }
	            if (selectedItem != null) {
			        TextLayout.Draw(LF("10,,+1"), g, selectedItem.explain_, box[WNDRET_BOX_LEFT] + 10, y, box[WNDRET_BOX_RIGHT] - box[WNDRET_BOX_LEFT] - 20, 12, Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
			        // 使用回数
		            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		            g.DrawString("使用回数", box[WNDRET_BOX_RIGHT] - 10 - 42, y + 16, 4);
		            int useNum = chipModel_.itemUseNum_[selectedItem.id_];
		            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
		            g.DrawString(LT("<0>", useNum), box[WNDRET_BOX_RIGHT] - 10, y + 16, 4);
		        }
		        y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
		        // 注意文
                g.SetColor(60, 100, 200);
                g.DrawString("タッチで使用します", 120, y, 2);
			} else if (type_ == TYPE_POWERUP_FACIEXEC) {
				int h = 186;
	            int[] box = DrawWindow(g, 218, h, "施設の強化", 8, 24, 21, WNDFLAG_BOX);
	            
	            game.farm.Building building = null;
	            if (type_ == TYPE_POWERUP_FACIEXEC && mapchip_ != null) {
	                building = mapchip_.GetBuilding();
	            }

	            // タイトル
	            int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                g.DrawString(itemData_.name_, 120, y, 2);

	            y = box[WNDRET_BOX_TOP] + 17;
	            int offsetX = 0;
	            int offsetY = 0;
	            // These offsets centre the isometric model in the window. When the footprint is
	            // square, the width term cancels and offsetX is -30. offsetY is never negative.
	            if (chipModel_ != null) {
		            int frame = building == null ? chipModel_.frame_ : building.frame_;
		            int w = chipModel_.GetWidthNum(frame);
		            int heightNum = chipModel_.GetHeightNum(frame);
		            int px = apdat_.GetIsometricX(-(w - 1), 0);
		            int rpx = apdat_.GetIsometricX(0, -(heightNum - 1)) + 60;
		            int py = apdat_.GetIsometricY(-(w - 1), -(heightNum - 1));
		            int q3 = 29;
		            if (w == heightNum) {
		                offsetX = -30 + (-w + heightNum) * 30 / 2;
		            } else {
		                offsetX = -(rpx - px) / 2 + 30;
		            }
		            offsetY = (q3 - py - 45) / 2 + chipModel_.viewOffset_;
		            if (offsetY < 0) {
		                offsetY = 0;
		            }
	            }

	            // ary1_ is read in pairs: element 0 is the result array and element 1 the levels
	            // or points. isMaterialOnly is true when there are at least 4 elements, that is,
	            // at least two pairs.
	            bool isMaterialOnly = ary1_.Size() / 2 > 1;
	            int[] result = (int[]) ary1_.ElementAt(0);
	            // result[0] 0 draws the price and quality level change, 1 draws the charm change,
	            // and any other value draws only the footer.
	            if (result[0] == 0) {
	                int[][] levels = (int[][]) ary1_.ElementAt(1);
	                // When result[1] is 0, the footer later shows the no-effect text (unless
	                // isMaterialOnly); otherwise it builds the summary of what changed.
	                bool canPowerup = result[1] == 0;
	                int itemOffsetX = 0;
	                int itemOffsetY = 0;
	                int drawY = y + 30;


	                int specBuf2 = chipModel_.GetBonusSpec(2);
	                int specBuf1 = chipModel_.GetBonusSpec(1);
	                int specBuf0 = chipModel_.GetBonusSpec(0);
	                // Before frame 49 the model is drawn with list5_ as its bonus spec. The
	                // model's own values are saved first and put back right after drawing, so the
	                // temporary spec never outlives this draw call.
	                int BASE_FRAME = 49;
					// 材料投入施設の一覧に表示するアイコンは施設のbonusSpec_
	            	if (frame_ < BASE_FRAME) {
						chipModel_.SetBonusSpec(2, list5_[0]);
						chipModel_.SetBonusSpec(1, list5_[1]);
						chipModel_.SetBonusSpec(0, list5_[2]);
					}

		            // 建設予定の施設
	                g.SetClip(box[WNDRET_BOX_LEFT] + 2 + 1, box[WNDRET_BOX_TOP] + 2 + 1, box[WNDRET_BOX_WIDTH] - 7, box[WNDRET_BOX_BOTTOM] - 40 - (box[WNDRET_BOX_TOP] + 2 + 1));
	                apdat_.DrawChipModel(g, chipModel_, 120 + offsetX, drawY + offsetY, false, building == null ? chipModel_.frame_ : building.frame_, true, null, (game.Human) null, mapchip_, 0);
	                g.ClearClip();

					chipModel_.SetBonusSpec(2, specBuf2);
					chipModel_.SetBonusSpec(1, specBuf1);
					chipModel_.SetBonusSpec(0, specBuf0);
					
					if (0 <= frame_ && frame_ <= 39) {
		                // 使用したアイテム
		                if (!(29 <= frame_ && (frame_ - 29 + 2) % 4 == 0 && frame_ < 38)) {
    		                apdat_.DrawIcon(g, 112 + itemOffsetX, y + Graph.Easing(-10, 40, 30, frame_, 50) - 8 + itemOffsetY, itemData_.GetIcon());
    		            }
		            }

		            if (42 <= frame_) {
		                // 向上アイコン
		                int effectFrame = frame_ - 42;
		                if (canPowerup && !isMaterialOnly) {
		                    // From frame 42 the effect plays and then holds on its last frame
		                    // through ClampMax, using seb 50 for the powerup case and seb 51
		                    // otherwise.
		                    apdat_.resFarm_.DrawSeb(g, 120 + itemOffsetX, y + 40 - 4 + 12 + itemOffsetY, 50, AppData.ClampMax(effectFrame, apdat_.resFarm_.seb[50].GetMaxFrame() - 1));
		                } else {
		                    apdat_.resFarm_.DrawSeb(g, 120 + itemOffsetX, y + 40 + itemOffsetY, 51, AppData.ClampMax(effectFrame, apdat_.resFarm_.seb[51].GetMaxFrame() - 1));
		                }
		            }
		            
		            g.ClearClip();
		            
		            // resultFrame is 0 at frame 43 and times the value rows and the footer.
		            int resultFrame = frame_ - 43;
		            // 内容
		            y = box[WNDRET_BOX_BOTTOM] - 5 - 32;
		            // levels[j] holds {before, after}; row 0 is the price and row 1 the quality.
		            // If specEnables_[2] is false, the price row is skipped and the quality row
		            // moves up 12 pixels.
		            for (int j = 0; j < levels.Length; j++) {
		                int[] area = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT] + 10, box[WNDRET_BOX_RIGHT] - 10, 0, 0, 1);
		                area[0] = box[WNDRET_BOX_LEFT] + 50;
		                int valueRight = box[WNDRET_BOX_RIGHT] - 50;
		                area[1] = box[WNDRET_BOX_RIGHT] - 20;
		                drawY = y + j * 18;
		                if (j == 0 && !chipModel_.specEnables_[2]) {
		                    continue;
		                }
		                if (j == 1 && !chipModel_.specEnables_[2]) {
		                    drawY -= 12;
		                }
		                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		                g.DrawString(j != 0 ? "品質" : "価格", area[0], drawY, 17);

		                String before = java.lang.JString.ValueOf(levels[j][0]);
		                String after = java.lang.JString.ValueOf(levels[j][1]);
		                if (type_ == TYPE_POWERUP_FACIEXEC) {
		                    if (j == 0) {// 料金
		                        before = YEN(levels[j][0]);
		                        after = YEN(levels[j][1]);
		                    } else if (apdat_.sysSave_.ints[17] == 0) {
		                        before += "　";
		                        after += "　";
		                    }
		                }
		                // Changed values show a signed difference, with + for zero or more. For
		                // the first 40 frames it blinks, visible when resultFrame%14 is 6 or more,
		                // which is 8 of every 14 frames. After that the before value and the
		                // difference scroll upward, while the after value rises from 14 pixels
		                // below and stops at the row, all clipped to the 12-pixel row.
		                if (0 <= resultFrame && levels[j][0] != levels[j][1]) {
		                    String diff = java.lang.JString.ValueOf(levels[j][1] - levels[j][0]);
		                    if (j == 0) {// 料金
		                        diff = YEN("", levels[j][1] - levels[j][0]);
		                    }
		                    if (levels[j][1] >= levels[j][0]) {
		                        diff = "+" + diff;
		                    }
		                    if (resultFrame < 40 && resultFrame % 14 >= 6) {
		                        g.SetColor(levels[j][1] >= levels[j][0] ? Graphics.GetColorOfRGB(0, 0, 255) : Graphics.GetColorOfRGB(255, 0, 0));
		                        g.DrawString(diff, area[1] - 18, drawY, 17);
		                    }
		                    if (resultFrame < 40) {
		                        g.SetColor(30, 30, 30);
		                        g.DrawString(before, valueRight, drawY, 4);
		                    } else {
		                        int scroll = resultFrame - 40;
		                        g.SetClip(0, drawY, 240, 12);
		                        g.SetColor(30, 30, 30);
		                        g.DrawString(before, valueRight, drawY - scroll, 4);
		                        g.SetColor(levels[j][1] >= levels[j][0] ? Graphics.GetColorOfRGB(0, 0, 255) : Graphics.GetColorOfRGB(255, 0, 0));
		                        g.DrawString(diff, area[1] - 18, drawY - scroll, 17);
		                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
		                        g.DrawString(after, valueRight, drawY + AppData.ClampMin(14 - scroll, 0), 4);
		                        g.ClearClip();
		                    }
		                } else {
		                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
		                    g.DrawString(before, valueRight, drawY, 4);
		                }
		            }
		            y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
		            if (canPowerup) {
			            if (!isMaterialOnly && resultFrame >= 7) {
			                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			                g.DrawString("効果がありませんでした…", 120, y, 2);
			                apdat_.resCom_.seb[4].Frame();
			                apdat_.resCom_.seb[4].Draw(g, box[WNDRET_BOX_RIGHT] - 5, box[WNDRET_BOTTOM] - 5, apdat_.resCom_.img);
			            }
		            } else {
			            // From resultFrame 54 on, the message names each changed row, joined with
			            // "と". result[2] picks the ending: 0 or less is down, up to 4 small up, up
			            // to 8 up, and more a large up. For example, 6 gives "アップしました!!".
			            if (resultFrame >= 54) {
			                String message = "";
			                for (int j = 0; j < levels.Length; j++) {
			                    if (levels[j][0] != levels[j][1]) {
			                        if (message.Length > 0) {
			                            message += "と";
			                        }
			                        message += j != 0 ? "品質" : "料金";
			                    }
			                }
			                message += "が";
			                message = LT(message);
			                if (result[2] <= 0) {
			                    message += LT("ダウン…");
			                } else if (result[2] <= 4) {
			                    message += LT("少しアップしました");
			                } else if (result[2] <= 8) {
			                    message += LT("アップしました!!");
			                } else {
			                    message += LT("大幅にアップしました!!");
			                }
			                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			                g.DrawString(message, 120, y, 2);
			                apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 5, box[WNDRET_BOTTOM] - 5, 4, resultFrame - 54);
			            }
		            }
		            surface.GameView.AddTouch(2);
	            } else {
	                // pt holds {before, after} charm points.
	                if (result[0] == 1) {
	                    // 魅力
	                    int[] pt = (int[]) ary1_.ElementAt(1);
	                    int py = y + 30;
	                    g.SetClip(box[WNDRET_BOX_LEFT] + 2 + 1, box[WNDRET_BOX_TOP] + 2 + 1, box[WNDRET_BOX_WIDTH] - 7, box[WNDRET_BOX_BOTTOM] - 40 - (box[WNDRET_BOX_TOP] + 2 + 1));
	                    apdat_.DrawChipModel(g, chipModel_, 120 + offsetX, py + offsetY, false, building == null ? chipModel_.frame_ : building.frame_, true, null, (game.Human) null, mapchip_, 0);
	                    g.ClearClip();

	                    int px = 84;
	                    int numX = 156;
	                    py = box[WNDRET_BOX_BOTTOM] - 5 - 20;
	                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
	                    g.DrawString("魅力", px, py, 17);
	                    int diff = pt[1] - pt[0];
	                    if (frame_ < 40 && frame_ % 14 >= 6) {
		                    String value = java.lang.JString.ValueOf(diff);
		                    if (diff >= 0) {
		                        value = "+" + value;
		                    }
		                    g.SetColor(diff >= 0 ? Graphics.GetColorOfRGB(0, 0, 255) : Graphics.GetColorOfRGB(255, 0, 0));
		                    g.DrawString(value, numX + 10, py, 17);
	                    }
	                    
	                    // Once frame_ passes 40, both numbers scroll up by up to 14 pixels, so the
	                    // after value takes the before value's place.
	                    int scroll = AppData.ClampMin(frame_ - 40, 0);
	                    g.SetClip(0, py, 240, 12);
	                    apdat_.DrawNumImage(g, 88, pt[0], numX, py - AppData.ClampMax(scroll, 14), 0, 4);
	                    apdat_.DrawNumImage(g, 88, pt[1], numX, py + 14 - AppData.ClampMax(scroll, 14), 0, 4);
	                    g.ClearClip();

	                }
	                
	                y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
	                if (frame_ >= 54 && result[0] != 0) {
		                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
		                int[] command = null;
		                // With only one pair left in ary1_, the command reads as done; with more
		                // pairs it reads as continuing.
		                if (ary1_.Size() <= 4-2) {
		                	command = DrawCommand(g, "了解", 120, y, 2, true, 10, true);
		                } else {
		                	command = DrawCommand(g, "さらに!!", 120, y, 2, true, 10, true);
		                }
		                surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
	                } else {
	                	surface.GameView.AddTouch(2);
	                }
	            }
			} else if (type_ == TYPE_HORSE_ACCIDENT) {
                // The accident, death and recovery panels share one layout: the event frame chosen
                // by page_, a 3-pixel-per-frame text wipe and a next icon.
                if (apdat_.IsTopForm(this)) {
                    apdat_.DrawWindow(g, 200, 170, 0, "イベント");
                    apdat_.DrawBox(g, 26, 54, 198 + 14, 170 + 21 + 8);

                    int eventId = eventIds_[page_];
                    // px is 27, so the 186-pixel inner area is centred on x 120.
                    int px = 120 - (200 - 14) / 2;
                    int py = 56;
                    resEvents_[eventId].seb[0].DrawFrame(g, px + 2, py + 2, resEvents_[eventId].img, 0);

                    g.SetClip(px + 3, py + 2 + 1, 178, 79);

                    // 馬絵
                    int horseX = 120;
                    int horseY = py + 72;
                    apdat_.DrawHorse(g, horseX, horseY, horse_, 0, 2);
                    apdat_.DrawHorse(g, horseX, horseY, horse_, 6, 3);
                    apdat_.resCom_.DrawSeb(g, horseX + 12, horseY - 18, 87, 2);

                    // frame_ advances here, inside drawing. The wipe height 3*frame_ is capped at
                    // 49, reached at frame 17 (51 before the cap), the same frame the next icon
                    // appears.
                    frame_++;
                    int frameProgress = frame_ * 3;
                    if (frameProgress >= 49) {
                        frameProgress = 49;
                    }
                    g.SetClip(px + 1, py + 90, 182, frameProgress);
                    string text = "";
                    // The message depends on healthState_: 1 and 2 have their own texts, and any
                    // other value draws empty text.
                    if (horse_.healthState_ == 1) {
                        text = LT("<co=60,100,200><0></co>が<co=255,0,0>消耗</co>…<br>スタミナが低下します", horse_.name_);
                    } else if (horse_.healthState_ == 2) {
                        text = LT("<co=60,100,200><0></co>が<co=255,0,0>骨折</co>…\n速度が低下します", horse_.name_);
                    }
                    TextLayout.Draw(g, text, px + 1, py + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                    g.ClearClip();
                    if (17 <= frame_) {
                        apdat_.resCom_.seb[4].Draw(g, 120 + 200 / 2 - 17, py + 90 + 48, apdat_.resCom_.img);
                    }

                    surface.GameView.AddTouch(2);
                } else {
                    return;
                }
			} else if (type_ == TYPE_HORSE_DIE) {
                if (apdat_.IsTopForm(this)) {
                    apdat_.DrawWindow(g, 200, 170, 0, "イベント");
                    apdat_.DrawBox(g, 26, 54, 198 + 14, 170 + 21 + 8);

                    int eventId = eventIds_[page_];
                    int px = 120 - (200 - 14) / 2;
                    int py = 56;
                    resEvents_[eventId].seb[0].DrawFrame(g, px + 2, py + 2, resEvents_[eventId].img, 0);
                    // imgTmp_ is drawn over the event frame at the picture's inner origin.
                    g.DrawImage(imgTmp_, px + 3, py + 2 + 1);
                    g.SetClip(px + 3, py + 2 + 1, 178, 79);

                    frame_++;
                    int frameProgress = frame_ * 3;
                    if (frameProgress >= 49) {
                        frameProgress = 49;
                    }
                    g.SetClip(px + 1, py + 90, 182, frameProgress);
                    string text = LT("<co=60,100,200><0></co>が<br>静かに息を引き取りました…<br>享年 <1>歳でした", horse_.name_ +"\t" +horse_.age_);
                    TextLayout.Draw(g, text, px + 1, py + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                    g.ClearClip();
                    if (17 <= frame_) {
                        apdat_.resCom_.seb[4].Draw(g, 120 + 200 / 2 - 17, py + 90 + 48, apdat_.resCom_.img);
                    }

                    surface.GameView.AddTouch(2);
                } else {
                    return;
                }
			} else if (type_ == TYPE_HORSE_RECOVER) {
                if (apdat_.IsTopForm(this)) {
                    apdat_.DrawWindow(g, 200, 170, 0, "イベント");
                    apdat_.DrawBox(g, 26, 54, 198 + 14, 170 + 21 + 8);

                    int eventId = eventIds_[page_];
                    int px = 120 - (200 - 14) / 2;
                    int py = 56;
                    resEvents_[eventId].seb[0].DrawFrame(g, px + 2, py + 2, resEvents_[eventId].img, 0);
                    g.SetClip(px + 3, py + 2 + 1, 178, 79);

                    // list5_ is used as walk state {position, speed, heading, turn counter}, so it
                    // needs at least four elements. Any exception from this block is swallowed,
                    // and the text and icon below still draw.
                    try {
	                    // 馬絵
	                    int pos = 0;
	                    int speed = 1;
	                    int heading = 2;
	                    int turn = 3;
	                    int counter = loopCounter_;
	                    int motion = 4;
	                    int[] state = list5_;
	                    int targetSpeed = 1;
	                    // motion is fixed at 4, so the target speed is 3, except while turning,
	                    // when it is 1.
	                    if (motion == 4) {
	                        targetSpeed = 3;
	                    }
	                    if (state[turn] != 0) {
	                        targetSpeed = 1;
	                    }
	                    // Speed moves toward the target by 1 per frame instead of jumping to it.
	                    if (state[speed] < targetSpeed) {
	                        ++state[speed];
	                    } else if (state[speed] > targetSpeed) {
	                        --state[speed];
	                    }
	                    // A turn counts from 1 up past 5; on the step where it reaches 6 it resets
	                    // to 0 and the heading flips.
	                    if (state[turn] > 0) {
	                        ++state[turn];
	                        if (state[turn] > 5) {
	                            state[turn] = 0;
	                            state[heading] = (state[heading] + 1) % 2;
	                        }
	                    }
	                    int lastPos = state[pos];
	                    // Heading 0 moves right and starts a turn when the position crosses 60;
	                    // heading 1 moves left and starts one when it crosses -60. For example,
	                    // position 58 at speed 3 becomes 61, crossing 60, so the turn counter is
	                    // set to 1.
	                    if (state[heading] == 0) {
	                        state[pos] += state[speed];
	                        if (state[turn] == 0 && lastPos < 60 && 60 <= state[pos]) {
	                            state[turn] = 1;
	                        }
	                    }
	                    else {
	                        state[pos] -= state[speed];
	                        if (state[turn] == 0 && state[pos] <= -60 && -60 < lastPos) {
	                            state[turn] = 1;
	                        }
	                    }
	                    int offsetY = 0;
	                    int dir = 1;
	                    // Heading 0 uses direction 1, or 3 while turning, raised 4 pixels; heading
	                    // 1 uses direction 5, or 7 while turning.
	                    if (state[heading] == 0) {
	                        dir = 1;
	                        if (state[turn] >= 1) {
	                            dir = 3;
	                            offsetY -= 4;
	                        }
	                    }
	                    else if (state[heading] == 1) {
	                        dir = 5;
	                        if (state[turn] >= 1) {
	                            dir = 7;
	                        }
	                    }
	                    // The horse x is px + 93 + position = 120 + position, so it paces between
	                    // about 60 pixels either side of the centre.
	                    apdat_.DrawHorse(g, px + 93 + state[pos], py + 70 + offsetY, horse_, 0, apdat_.GetHorseFrame(0, counter, dir));
	                    apdat_.DrawHorse(g, px + 93 + state[pos], py + 70 + offsetY, horse_, motion, apdat_.GetHorseFrame(motion, counter, dir));
                    } catch (Exception) {
                    }
                    
                    frame_++;
                    int frameProgress = frame_ * 3;
                    if (frameProgress >= 49) {
                        frameProgress = 49;
                    }
                    g.SetClip(px + 1, py + 90, 182, frameProgress);
                    string text = LT("<co=60,100,200><0></co>が<br>全快しました!!", horse_.name_);
                    TextLayout.Draw(g, text, px + 1, py + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                    g.ClearClip();
                    if (17 <= frame_) {
                        apdat_.resCom_.seb[4].Draw(g, 120 + 200 / 2 - 17, py + 90 + 48, apdat_.resCom_.img);
                    }

                    surface.GameView.AddTouch(2);
                } else {
                    return;
                }
			} else {
				// Any type_ not handled above is drawn by _draw6.
				_draw6(g);
			}
		}
	}
}
