using System;
using bririlin.unity.graph;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;

namespace form {
	public partial class SubForm : MyFormBase {
		void _draw5(Graphics g) {
			if (type_ == TYPE_FOAL_GROWTH) {
			    int[] q = DrawWindow(g, 218, 170, "仔馬の成長", 8, 8, 8, WNDFLAG_BOX);
    
			    int eventId = eventIds_[0];
			    int[] eventSprite = resEvents_[eventId].seb[0].GetSprite(2, 0);
			    int eventSpriteWidth = eventSprite[4];
			    int eventSpriteHeight = eventSprite[5];
			    int eventSpriteX = q[WNDRET_BOX_LEFT] + (q[WNDRET_BOX_WIDTH] - eventSpriteWidth) / 2 - 1;
			    int eventSpriteY = q[WNDRET_BOX_TOP] + 2;
			    resEvents_[eventId].seb[0].DrawFrame(g, eventSpriteX, eventSpriteY, resEvents_[eventId].img, 2);
    
			    // マスク開始
			    g.SetClip(eventSpriteX + 1, eventSpriteY, eventSpriteWidth - 1, eventSpriteHeight);
    
			    int horsePosX = 120;
			    int horsePosY = eventSpriteY + eventSpriteHeight - 5;
			    int textLayoutPosY = eventSpriteY + eventSpriteHeight + 12;
			    if (mode_ == 0) {
			    	// 体が成長
			    	if (frame_ < 57) {
	                    apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 14, apdat_.GetHorseFrame(14, 0, 1));
	                    apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 16, apdat_.GetHorseFrame(16, loopCounter_, 1));
	                } else if (63 <= frame_) {
			    		// 成体になった
			    		apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 0, apdat_.GetHorseFrame(0, 0, 1));
	                    apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 2, apdat_.GetHorseFrame(2, loopCounter_, 1));
			    	}
			    	
		    		int barefootFrame = -1;
	                if (frame_ < 57) {
	                    int progress = 0;
	                    if (frame_ < (progress += 15)) {
	                        // 何もしない
	                        barefootFrame = -1;
	                    } else if (frame_ < (progress += 3)) {
	                        barefootFrame = 0;
	                    } else if (frame_ < (progress += 3)) {
	                        barefootFrame = 1;
	                    } else {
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
	                if (barefootFrame != -1) {
	                    apdat_.resFarm_.DrawSeb(g, horsePosX + 1, horsePosY + 2, 48, barefootFrame);
	                }
	                if (57 <= frame_ && frame_ < 65) {
	                    apdat_.resFarm_.DrawSeb(g, horsePosX, horsePosY + 2, 49, (frame_ - 57) / 2);
	                }
	                g.ClearClip();

                    if (frame_ < 65) {
                        // 競走馬の成長
                        int value = frame_;
                        g.SetClip(0, textLayoutPosY, 240, AppData.ClampMax(value * 3, 240));
                        TextLayout.Draw(g, LT("…おや！？<br><co=60,100,200><0></co>のようすが…！", horse_.name_), eventSpriteX, textLayoutPosY, eventSpriteWidth, 28, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                        g.ClearClip();
                    } else {
                        int value = frame_ - 65;
                        if (value == 0) {
                            value1_ = 1;
                        }
                        g.SetClip(0, textLayoutPosY, 240, AppData.ClampMax(value * 3, 240));
                        TextLayout.Draw(g, LT("なんと!! <co=60,100,200><0></co>の<br>競走馬へ成長を遂げました!!", apdat_.bloodData_[horse_.blood_].name_), eventSpriteX, textLayoutPosY, eventSpriteWidth, 28, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                        g.ClearClip();
                        // 次へアイコン
                        if (10 <= value) {
                            apdat_.resCom_.DrawSeb(g, q[WNDRET_BOX_RIGHT] - 10, q[WNDRET_BOX_BOTTOM] - 8, 4, loopCounter_ % apdat_.resCom_.seb[4].GetMaxFrame());
                            value2_ = 1;
                        }
                    }
			    } else if (mode_ == 1) {
			    	apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 0, apdat_.GetHorseFrame(0, 0, 1));
                    apdat_.DrawHorse(g, horsePosX, horsePosY, horse_, 2, apdat_.GetHorseFrame(2, loopCounter_, 1));
	                
	                const int HIGHLIGHT_ALPHA = 128;

	                // 因子の受け継ぎ
	                if (value1_ == 0) {
	                    int labelPosY = eventSpriteY + 20;
		                // 背景
		                int alpha = HIGHLIGHT_ALPHA;
		                int alpha2 = alpha;
		                if (frame_ < 5) {
		                    alpha2 = Graph.Easing(0, alpha, 5, frame_);
		                } else if (frame_ > 25) {
		                    alpha2 = Graph.Easing(alpha, 0, 5, frame_ - 25);
		                }
		                g.SetRenderMode(1, alpha2, 255 - alpha2);
		                g.SetColor(0, 0, 0);
		                g.FillRect(65, labelPosY, 110, 16);
		                g.SetRenderMode();
		                
			            if (5 <= frame_ && frame_ <= 25) {
			                g.SetColor(255, 255, 255);
			                g.DrawString("因子の受け継ぎ", 120, labelPosY + 2, 2);
			            }
	                }
		            
		            int barnessLeft = eventSpriteX + 3;
		            int barnessRight = eventSpriteX + eventSpriteWidth - 3;
   		            if (value1_ >= 1) {
		                int alpha = HIGHLIGHT_ALPHA;
		                int alpha2 = alpha;
		                if (value1_ == 1) {
			                if (frame_ < 5) {
			                    alpha2 = Graph.Easing(0, alpha, 5, frame_);
			                }
		                } 
		                
		                int size = qlist1_[1][0] - qlist1_[0][0] + 1;
		                g.SetRenderMode(1, alpha2, 255 - alpha2);
			            for (int i = 0; i < qlist1_.Length; i++) {
		                    g.SetColor(0, 0, 255);
		                    int x = qlist1_[i][0] - size / 2;
		                    int y = eventSpriteY + qlist1_[i][1] - size / 2;
		                    int right = x + size - 1;
		                    int bottom = y + size - 1;
		                    g.DrawLine(x, y, right, y, 1);
		                    g.DrawLine(x, bottom, right, bottom, 1);
		                    if (i == 0) {
		                        g.DrawLine(x, y + 1, x, bottom - 1, 1);
		                    }
		                    g.DrawLine(right, y + 1, right, bottom - 1, 1);
		                }
		                g.SetRenderMode();
		            }
		            // 因子
		            if (ary1_ != null) {
		                for (int i = ary1_.Size() - 1; i >= 0; i--) {
		                    int[] used = (int[]) ary1_.ElementAt(i);
		                    int x = used[2];
		                    int y = eventSpriteY + qlist1_[0][1] + used[3];
		                    apdat_.DrawFactor(g, x, y, used[0], used[1], 34);
		                }
		            }
		            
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
		            	            
		            g.SetClip(eventSpriteX + 1, eventSpriteY, eventSpriteWidth - 1, eventSpriteHeight);
		            
		            if (value1_ >= 1) {
			            data.HorseData parentData = horse_.GetParent(true);
			            data.HorseData parentData2 = horse_.GetParent(false);
			            int parentPranceFrame = 2;
			            if (value1_ == 1 && frame_ < 24) {
				            parentPranceFrame = 3;
			            }
			            int parentOffsetX = barnessLeft;
			            if (value1_ == 1) {
			                parentOffsetX += AppData.ClampMax(-24 + frame_, 0);
			            }
			            apdat_.DrawHorse(g, parentOffsetX, horsePosY, parentData, 0, apdat_.GetHorseFrame(0, 0, 1));
                        apdat_.DrawHorse(g, parentOffsetX, horsePosY, parentData, parentPranceFrame, apdat_.GetHorseFrame(parentPranceFrame, loopCounter_, 1));
			            parentOffsetX = barnessRight;
			            if (value1_ == 1) {
			                parentOffsetX += AppData.ClampMin(24 - frame_, 0);
			            }
			            apdat_.DrawHorse(g, parentOffsetX, horsePosY, parentData2, 0, apdat_.GetHorseFrame(0, 0, 5));
                        apdat_.DrawHorse(g, parentOffsetX, horsePosY, parentData2, parentPranceFrame, apdat_.GetHorseFrame(parentPranceFrame, loopCounter_, 5));
		            }
		            
		            g.ClearClip();

		            for (int i2 = 0; i2 < qlist2_.Length; i2++) {
			            int[] px2 = apdat_.GetEvenlyDivisionArea(q[WNDRET_BOX_LEFT] + 5, q[WNDRET_BOX_RIGHT] - 5, 5, i2 / 3, 2);
			            int py2 = eventSpriteY + eventSpriteHeight + 5 + (i2 % 3) * 15;
			            g.SetColor(200, 200, 200);
			            g.DrawRect2(px2[0], py2, px2[1] - px2[0] + 1, 16);
			            // 因子アイコンの外枠
			            g.DrawRect2(px2[0], py2, 16, 16);
			            
			            if (qlist2_[i2][0] != -1) {
				            // 因子アイコンをマスク
				            g.SetClip(px2[0] + 1, py2 + 1, 14, 14);
				            apdat_.DrawFactor(g, px2[0] + 8, py2 + 8, qlist2_[i2][0], qlist2_[i2][1], 34);
				            g.ClearClip();
				            g.SetColor(60, 100, 200);
				            g.DrawString2(LF("10,,+1"), data.BloodData.GetFactorFullExplain(qlist2_[i2][0], qlist2_[i2][1]), px2[0] + 16 + 4, py2 + 3);
				        }
				        
		            }
		            
		            // 受け継ぎ終了
		            if (value1_ == 99) {
		                int[] px = apdat_.GetEvenlyDivisionArea(q[WNDRET_BOX_LEFT] + 5, q[WNDRET_BOX_RIGHT] - 5, 5, 1, 2);
		                g.SetColor(60, 100, 200);
		                g.DrawString("完了しました", px[2], eventSpriteY + eventSpriteHeight + 5 + 30 + 4, 2);
		                apdat_.resCom_.DrawSeb(g, q[WNDRET_BOX_RIGHT] - 10, q[WNDRET_BOX_BOTTOM] - 8, 4, loopCounter_ % apdat_.resCom_.seb[4].GetMaxFrame());
		            }
			    }
			    surface.GameView.AddTouch(2);
			} else if (type_ == TYPE_TACTICS) {
	            // 戦法セレクト
	            Font font = g.GetFont(null);
	            string title = LT("<0> <1><2>m", track_.name_ + "\t" + main.AppData.TRACKNAME[entry_.GetTrackType()] + "\t" + entry_.GetCourseMeter());
	            int titleWidth = font.StringWidth(title);
	            int spaceWidth = font.StringWidth(" ");
	            int spaceNum = (titleWidth - 158 + (spaceWidth - 1)) / spaceWidth;
	            for (int i = 0; i < spaceNum; i++) {
	                title = " " + title;
	            }
	            int[] z = DrawWindow(g, 228, 85 + qlist1_.Length * 19, title, 4, 24, 37, WNDFLAG_BOX);

	            int u = z[WNDRET_BOX_LEFT] + 10;
	            int y = GetBoxHeaderY(z[WNDRET_BOX_TOP]);
	            int x = z[WNDRET_BOX_RIGHT] - 50;
	            g.SetColor(60, 100, 200);
	            g.DrawString("人気", z[WNDRET_BOX_LEFT] + 110 - 2, y);
	            g.DrawString("脚質", x, y, 4);
	            g.DrawString("戦法", z[WNDRET_BOX_RIGHT] - 12, y, 4);
	            y = z[WNDRET_BOX_TOP] + 8;
	            for (int i = 0; i < qlist1_.Length; i++) {
	                int[] c2 = qlist1_[i];
	                bool isHorse = c2[0] == 1;
	                int index = c2[1];
	                data.HorseData horseData = (data.HorseData) apdat_.horseData_.ElementAt(index);
	                bool isSelect = list1_[select_] == i;

                    apdat_.resCom_.DrawSeb(g, u - 3, y - 2, 82, i);
	                
	                int textLayoutPosX = u - 3 + 20;
	                int textLayoutWidth = z[WNDRET_BOX_LEFT] + 110 + 10 - 5 - textLayoutPosX;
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
	                    surface.GameView.AddTouch(g, 3, textLayoutPosX - 1, y - 1, textLayoutWidth + 2, 14, 2 << 16 | main.Util.Search(list1_, i));
	                }
	                
	                g.DrawString(LF("10,,+1"), (long) (c2[6] + 1), z[WNDRET_BOX_LEFT] + 110 + 10, y);
	                
	                // 脚質
	                int tacticsPosX = x - 7;
	                for (int j = 0; j < 4; j++) {
	                    apdat_.resCom_.DrawSeb(g, tacticsPosX, y + 2, 95, 0);
	                    if (j == horseData.tactics_) {
	                        apdat_.resCom_.DrawSeb(g, tacticsPosX, y + 2, 95, 1);
	                    }

	                    tacticsPosX-=5;
	                }
	                
	                // 戦法
	                int centerPosX = z[WNDRET_BOX_RIGHT] - 12;
	                int rightPosX = centerPosX - 24;
	                if (isSelect) {
	                	DrawSelect(LF("10,,+1"), g, LT(data.HorseData.TACTICSNAMES[horseData.tactics_]).Trim(), rightPosX + (centerPosX - rightPosX) / 2, y, 2, true, false);
	                } else {
		                g.SetColor(color);
		                g.DrawString(LF("10,,+1"), LT(data.HorseData.TACTICSNAMES[horseData.tactics_]).Trim(), rightPosX + (centerPosX - rightPosX) / 2, y, 2);
	                }
	                if (isHorse) {
	                	int tanicsNum = (horseData.tactics_ - 1 + 4) % 4;
	                	int tanicsNum2 = (horseData.tactics_ + 1 + 4) % 4;
	                	int leftOffsetX = rightPosX - 6 - loopCounter_ / 6 % 2 - 3;
		                surface.GameView.AddTouch(g, 25, leftOffsetX, y + 6, apdat_.resCom_.seb[5]
		                , 3, 2 << 16 | main.Util.Search(list1_, i), bririlin.unity.surface.TouchOption.Create().Margin(50, 5, 20, 20).ExtendValues(21 << 16 | BitUtil.Join((sbyte) index, (sbyte) tanicsNum2)));
		                leftOffsetX = centerPosX + 2 + loopCounter_ / 6 % 2 + 3;
		                surface.GameView.AddTouch(g, 26, leftOffsetX, y + 6, apdat_.resCom_.seb[5]
		                , 1, 2 << 16 | main.Util.Search(list1_, i), bririlin.unity.surface.TouchOption.Create().Margin(5, 50, 20, 20).ExtendValues(21 << 16 | BitUtil.Join((sbyte) index, (sbyte) tanicsNum)));
	                }
	                
	                y += 19;
	            }

	            // 選択している馬を大きく表示
	            int[] data4 = qlist1_[list1_[select_]];
	            int index2 = data4[1];
	            int c4 = data4[2];
	            data.HorseData horseData2 = (data.HorseData) apdat_.horseData_.ElementAt(index2);
	            apdat_.DrawHorse(g, z[WNDRET_BOX_LEFT] + 15, z[WNDRET_BOX_TOP] - 5, horseData2, 0, apdat_.GetHorseFrame(0, loopCounter_, 1), c4);
	            apdat_.DrawHorse(g, z[WNDRET_BOX_LEFT] + 15, z[WNDRET_BOX_TOP] - 5, horseData2, 2, apdat_.GetHorseFrame(2, loopCounter_, 1), c4);
	            
	            y = GetBoxFooterY(z[WNDRET_BOX_BOTTOM]);
	            int a2 = z[WNDRET_BOX_RIGHT] - 38;
	            int[] k = data.HorseData.MAIN_STATUS;
	            for (int i = 0; i < k.Length; i++) {
	                int[] px = apdat_.GetEvenlyDivisionArea(z[WNDRET_BOX_LEFT], a2, 7, i, k.Length);
	                int j2 = k[i];
	                
	                int icon = data.HorseData.GetStatusIcon(j2);
	                if (icon != -1) {
                        apdat_.resCom_.DrawSeb(g, px[0], y - 1, 74, icon);
	                }
	                apdat_.DrawNumImage(g, 60, horseData2.GetStatus(j2), px[1], y + 1, 0, 4);
	            }
	            
	            // 適性
	            int trackType = 13 + entry_.GetTrackType();
	            int icon2 = data.HorseData.GetStatusIcon(trackType);
	            if (icon2 != -1) {
                    apdat_.resCom_.DrawSeb(g, z[WNDRET_BOX_RIGHT] - 30, y - 1, 74, icon2);
	            }
                apdat_.resCom_.DrawSebAnchor(g, z[WNDRET_BOX_RIGHT] + 3, y - 2, 43, horseData2.GetStatusCompati(trackType), 4);

                y += 18;
	            g.SetColor(60, 100, 200);
	            g.DrawString(data.HorseData.TACTICSEXPLAIN[horseData2.tactics_], 120, y, 2);
			} else if (type_ == TYPE_NEWGAME) {
				if (mode_ == 0) {
		            int w = 198;
		            int h = 176;
		            int[] box = DrawWindow(g, w, h, "ニューゲーム", 8, 24, 21, WNDFLAG_BOX);
		            int y1 = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
		            const int ROW0 = 0;
		            const int ROW1 = 1;
		            const int ROW2 = 2;
		            const int ROW3 = 3;
		            y1 = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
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
		            g.DrawString(label, 120, y1, 2);
		            
		            y1 = box[WNDRET_BOX_TOP] + 10;
		            // 色
		            if (horse_.bridleColor_ != value1_) {
			            horse_.bridleColor_ = value1_;
			            horse_.UpdatePaintInfo();
		            }
		            if (chara_.body_[0] != value2_) {
			            chara_.body_[0] = chara_.body_[1] = value2_;
		            }
		            int rightLeft = box[WNDRET_BOX_LEFT] + box[WNDRET_BOX_WIDTH] / 2;
		            int optionPosX = rightLeft + (box[WNDRET_BOX_RIGHT] - rightLeft) / 2;
		            int py = y1 + 6;
		            int px = box[WNDRET_BOX_LEFT] + (rightLeft - box[WNDRET_BOX_LEFT]) / 2; 
		            int y2 = box[WNDRET_BOX_BOTTOM] - 11 - 34;
					apdat_.DrawHorse(g, px, y2, horse_, 0, apdat_.GetHorseFrame(0, frame_, 1), chara_.id_);
					apdat_.DrawHorse(g, px, y2, horse_, 3, apdat_.GetHorseFrame(3, frame_, 1), chara_.id_);
		            y2 += 38;
					apdat_.DrawHuman(g, px, y2, 2, apdat_.GetBodyFrame(2, frame_), chara_.id_);

		            for (int i = 0; i < 3; i++) {
		                if (i == ROW0) {
							g.SetColor(60, 100, 200);
							g.DrawString("牧場名", box[WNDRET_BOX_LEFT] + 15, py);
							g.SetColor(30, 30, 30);
				            int[] px2 = DrawCommand(g, text_, box[WNDRET_BOX_RIGHT] - 15 - 86, py, 86, 2, select_ == ROW0, select_ == ROW0);
				            surface.GameView.AddTouch(g, 2, px2[0], px2[1], px2[2], px2[3], 2 << 16 | i, bririlin.unity.surface.TouchOption.Create(256));
				            py += 28;
		                } else if (i == ROW1) {
							g.SetColor(60, 100, 200);
							g.DrawString("馬具色", optionPosX, py, 2);
							py += 14;
							g.SetColor(30, 30, 30);
							int width = 26;
							if (!MyFormBase.Jp()) {
						    	width = 38;
						    }
				            int[] command = DrawCommand(g, data.HorseData.HARNESSCOLORNAMES[value1_], optionPosX - width / 2, py, width, 2, select_ == ROW1, false);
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
				            int[] data2 = DrawCommand(g, java.lang.JString.ValueOf(value2_ + 1), optionPosX - 13, py, 26, 2, select_ == ROW2, false);
				            surface.GameView.AddTouch(g, 25, optionPosX - 22 - frame_ % 20 / 5 - 4, py + 5, apdat_.resCom_.seb[5]
				            , 3, 2 << 16 | i, bririlin.unity.surface.TouchOption.Create().Margin(50, 5, 20, 5).ExtendValues(19 << 16 | (value2_ - 1 + 16) % 16));
				            surface.GameView.AddTouch(g, 26, optionPosX + 17 + frame_ % 20 / 5 + 5, py + 5, apdat_.resCom_.seb[5]
				            , 1, 2 << 16 | i, bririlin.unity.surface.TouchOption.Create().Margin(5, 50, 20, 5).ExtendValues(19 << 16 | (value2_ + 1 + 16) % 16));
							py += 18;
		                }
		            }
		            y1 = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
		            int[] data3 = null;
		            if (takeItemTable_.Length == 0)  {
			            data3 = DrawCommand(g, "ｹﾞｰﾑをｽﾀｰﾄする", 120, y1, 2, select_ == ROW3, 1, select_ == ROW3);
		            } else {
			            data3 = DrawCommand(g, "次へ", 120, y1, 2, select_ == ROW3, 1, select_ == ROW3);
		            }
		            surface.GameView.AddTouch(g, 2, data3[0], data3[1], data3[2], data3[3], 2 << 16 | ROW3, bririlin.unity.surface.TouchOption.Create(2));
		        } else {
			        // 持ってゆくアイテム選択
			        int w = 198;
					int h = 176;
		            int[] box = DrawWindow(g, w, h, "アイテムの引き継ぎ", 8, 24, 21, WNDFLAG_BOX, page_, pagesNum_);
		            int x1 = box[WNDRET_BOX_LEFT] + 10;
		            int y1 = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
		            y1 = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
		            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		            g.DrawString2(LT("残り <0>個 持っていけます", (long) (takeItemTotal_[1] - takeItemTotal_[0])), 120, y1, 2);

		            y1 = box[WNDRET_BOX_TOP] + 10;
		            
		            int selectIconX = int.MaxValue;
		            int selectIconY = 0;
		            int beginIndex = page_ * 6;
		            for (int i = 0; i < 6; i++) {
			            int index = beginIndex + i;
			            int color = Graphics.GetColorOfRGB(30, 30, 30);
			            if (takeItemSelect_ == i) {
				            g.SetColor(AppData.COLOR_SELECT_BG);
	                        g.FillRectPoint(x1 + 20 - 1, y1 - 1, box[WNDRET_BOX_RIGHT] - 10, y1 + 12 + 1);
	                        selectIconX = x1 - 12;
	                        selectIconY = y1;
	                        color = AppData.COLOR_SELECT_TEXT;
			            }

						int px2 = x1 + 20;
				        surface.GameView.AddTouch(g, 3, x1, y1 - 1, box[WNDRET_BOX_RIGHT] - 10 - x1 + 2, 14, 15 << 16 | i);
			            if (index < takeItemTable_.Length) {
				            data.ItemData itemData = apdat_.itemData_[takeItemTable_[index]];
				            apdat_.resCom_.DrawSeb(g, x1, y1 - 2, 8, itemData.GetIcon());
				            g.SetColor(color);
				            g.DrawString(LF("10,,+1"), itemData.name_, px2, y1);

							// 選択チェック
				            if (takeItemCheck_[index]) {
					            apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 10 - 15, y1, 76);
				            }
			            }
			            y1 += 17;
		            }
		            
		            if (selectIconX != int.MaxValue) {
			            apdat_.resCom_.seb[1].Draw(g, selectIconX, selectIconY, apdat_.resCom_.img);
		            }
		            
		            y1 = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
		            g.SetColor(30, 30, 30);
		            int[] data4 = DrawCommand(g, "ｹﾞｰﾑをｽﾀｰﾄする", 120, y1, 2, takeItemSelect_ == 6, 1, takeItemSelect_ == 6);
		            surface.GameView.AddTouch(g, 2, data4[0], data4[1], data4[2], data4[3], 15 << 16 | 6);
				}
			} else if (type_ == TYPE_POWERUP_FACIITEM) {
				int h = 186;
	            int[] box = DrawWindow(g, 218, h, "アイテムの一覧", 8, 24, 21, WNDFLAG_BOX, page_, pagesNum_);
	            int x1 = box[WNDRET_BOX_LEFT] + 10;
	            int y1 = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
	            DrawScroll(g, box, list1_.Length, 5, 0, 2 << 16);

	            y1 = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
	            g.SetColor(60, 100, 200);
	            g.DrawString(LT("<0> と",chipModel_.name_), box[WNDRET_BOX_LEFT] + 5, y1, 17);
	            g.DrawString("所有", box[WNDRET_BOX_RIGHT] - 10, y1, 4);
	            g.DrawString("効果", box[WNDRET_BOX_RIGHT] - 55, y1, 4);

	            // 所有数
	            int x2 = box[WNDRET_BOX_RIGHT] - 10;
	            y1 = box[WNDRET_BOX_TOP] + 9;
	            for (int j = 0; j < 5; j++) {
	                int index = scrollValue_ + j;
	                if (select_ == index) {
	                    int px = select_ >= list1_.Length ? x1 : x1 + 20;
	                    g.SetColor(AppData.COLOR_SELECT_BG);
	                    g.FillRect(px - 1, y1 - 1, x2 - px + 2, 14);
	                }
	                
	                if (index < list1_.Length) {
						int px2 = x1 + 20;
				        surface.GameView.AddTouch(g, 11, px2 - 1, y1 - 1, box[WNDRET_BOX_RIGHT] - 10 - px2 + 2, 14, 2 << 16 | index, bririlin.unity.surface.TouchOption.Create(16));
	                	data.ItemData itemData = apdat_.itemData_[list1_[index]];
			            apdat_.DrawIcon(g, x1, y1, itemData.GetIcon());

	                    if (itemData.stock_ == 0) {
	                        g.SetColor(128, 128, 128);
	                    } else if (select_ == index) {
	                        g.SetColor(AppData.COLOR_SELECT_TEXT);
	                    } else {
	                        g.SetColor(AppData.COLOR_FONT_BLACK);
	                    }
	                    g.DrawString(LF("10,,+1"), itemData.name_, x1 + 20, y1, 17);
	                    g.DrawString(LF("10,,+1"), LT("<0>個", (long) itemData.stock_), box[WNDRET_BOX_RIGHT] - 10, y1, 4);

	                    string value = "？";
	                    int rank = -1;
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
	                    g.DrawString(LF("10,,+1"), value, box[WNDRET_BOX_RIGHT] - 55 - 12, y1, 2);
   		            }

		            // スクロール
	                if (select_ == index) {
	                    apdat_.resCom_.seb[1].Draw(g, x1 - 10, y1 + 6, apdat_.resCom_.img);
	                }

	                y1 += 16;
	            }

	            // 下は説明
	            y1 = box[WNDRET_BOX_BOTTOM] - 21 - 16;
	            // 説明
	            g.SetColor(AppData.COLOR_RULED_LINE);
	            g.DrawLine(box[WNDRET_BOX_LEFT] + 2, y1, box[WNDRET_BOX_RIGHT] - 3, y1, 1);
	            y1 += 4;
	            data.ItemData itemData2 = null;
	            if (select_ < list1_.Length) {
		            itemData2 = apdat_.itemData_[list1_[select_]];
	            }
	            if (itemData2 != null) {
			        TextLayout.Draw(LF("10,,+1"), g, itemData2.explain_, box[WNDRET_BOX_LEFT] + 10, y1, box[WNDRET_BOX_RIGHT] - box[WNDRET_BOX_LEFT] - 20, 12, Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
			        // 使用回数
		            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		            g.DrawString("使用回数", box[WNDRET_BOX_RIGHT] - 10 - 42, y1 + 16, 4);
		            int value2 = chipModel_.itemUseNum_[itemData2.id_];
		            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
		            g.DrawString(LT("<0>", (long) value2), box[WNDRET_BOX_RIGHT] - 10, y1 + 16, 4);
		        }
		        y1 = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
		        // 注意文
                g.SetColor(60, 100, 200);
                g.DrawString("タッチで使用します", 120, y1, 2);
			} else if (type_ == TYPE_POWERUP_FACIEXEC) {
				int h = 186;
	            int[] box = DrawWindow(g, 218, h, "施設の強化", 8, 24, 21, WNDFLAG_BOX);
	            
	            game.farm.Building building = null;
	            if (type_ == TYPE_POWERUP_FACIEXEC && mapchip_ != null) {
	                building = mapchip_.GetBuilding();
	            }

	            // タイトル
	            int y1 = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                g.DrawString(itemData_.name_, 120, y1, 2);

	            y1 = box[WNDRET_BOX_TOP] + 17;
	            int offsetY2 = 0;
	            int offsetX2 = 0;
	            if (chipModel_ != null) {
		            int frame = building == null ? chipModel_.frame_ : building.frame_;
		            int w = chipModel_.GetWidthNum(frame);
		            int h2 = chipModel_.GetHeightNum(frame);
		            int px = apdat_.GetIsometricX(-(w - 1), 0);
		            int rpx = apdat_.GetIsometricX(0, -(h2 - 1)) + 60;
		            int py = apdat_.GetIsometricY(-(w - 1), -(h2 - 1));
		            int q3 = 29;
		            if (w == h2) {
		                offsetY2 = -30 + (-w + h2) * 30 / 2;
		            } else {
		                offsetY2 = -(rpx - px) / 2 + 30;
		            }
		            offsetX2 = (q3 - py - 45) / 2 + chipModel_.viewOffset_;
		            if (offsetX2 < 0) {
		                offsetX2 = 0;
		            }
	            }

	            bool isMaterialOnly = ary1_.Size() / 2 > 1;
	            int[] ary1_0 = (int[]) ary1_.ElementAt(0);
	            if (ary1_0[0] == 0) {
	                int[][] level5 = (int[][]) ary1_.ElementAt(1);
	                bool canPowerup = ary1_0[1] == 0;
	                int itemOffsetX = 0;
	                int itemOffsetY = 0;
	                int y5 = y1 + 30;


	                int specBuf2 = chipModel_.GetBonusSpec(2);
	                int specBuf1 = chipModel_.GetBonusSpec(1);
	                int specBuf0 = chipModel_.GetBonusSpec(0);
	                int BASE_FRAME = 49;
					// 材料投入施設の一覧に表示するアイコンは施設のbonusSpec_
	            	if (frame_ < BASE_FRAME) {
						chipModel_.SetBonusSpec(2, list5_[0]);
						chipModel_.SetBonusSpec(1, list5_[1]);
						chipModel_.SetBonusSpec(0, list5_[2]);
					}

		            // 建設予定の施設
	                g.SetClip(box[WNDRET_BOX_LEFT] + 2 + 1, box[WNDRET_BOX_TOP] + 2 + 1, box[WNDRET_BOX_WIDTH] - 7, box[WNDRET_BOX_BOTTOM] - 40 - (box[WNDRET_BOX_TOP] + 2 + 1));
	                apdat_.DrawChipModel(g, chipModel_, 120 + offsetY2, y5 + offsetX2, false, building == null ? chipModel_.frame_ : building.frame_, true, null, (game.Human) null, mapchip_, 0);
	                g.ClearClip();

					chipModel_.SetBonusSpec(2, specBuf2);
					chipModel_.SetBonusSpec(1, specBuf1);
					chipModel_.SetBonusSpec(0, specBuf0);
					
					if (0 <= frame_ && frame_ <= 39) {
		                // 使用したアイテム
		                if (!(29 <= frame_ && (frame_ - 29 + 2) % 4 == 0 && frame_ < 38)) {
    		                apdat_.DrawIcon(g, 112 + itemOffsetX, y1 + Graph.Easing(-10, 40, 30, frame_, 50) - 8 + itemOffsetY, itemData_.GetIcon());
    		            }
		            }

		            if (42 <= frame_) {
		                // 向上アイコン
		                int frame2 = frame_ - 42;
		                if (canPowerup && !isMaterialOnly) {
		                    apdat_.resFarm_.DrawSeb(g, 120 + itemOffsetX, y1 + 40 - 4 + 12 + itemOffsetY, 50, AppData.ClampMax(frame2, apdat_.resFarm_.seb[50].GetMaxFrame() - 1));
		                } else {
		                    apdat_.resFarm_.DrawSeb(g, 120 + itemOffsetX, y1 + 40 + itemOffsetY, 51, AppData.ClampMax(frame2, apdat_.resFarm_.seb[51].GetMaxFrame() - 1));
		                }
		            }
		            
		            g.ClearClip();
		            
		            int frame3 = frame_ - 43;
		            // 内容
		            y1 = box[WNDRET_BOX_BOTTOM] - 5 - 32;
		            for (int j = 0; j < level5.Length; j++) {
		                int[] px2 = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT] + 10, box[WNDRET_BOX_RIGHT] - 10, 0, 0, 1);
		                px2[0] = box[WNDRET_BOX_LEFT] + 50;
		                int rpx2 = box[WNDRET_BOX_RIGHT] - 50;
		                px2[1] = box[WNDRET_BOX_RIGHT] - 20;
		                y5 = y1 + j * 18;
		                if (j == 0 && !chipModel_.specEnables_[2]) {
		                    continue;
		                }
		                if (j == 1 && !chipModel_.specEnables_[2]) {
		                    y5 -= 12;
		                }
		                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		                g.DrawString(j != 0 ? "品質" : "価格", px2[0], y5, 17);

		                String value = java.lang.JString.ValueOf(level5[j][0]);
		                String value2 = java.lang.JString.ValueOf(level5[j][1]);
		                if (type_ == TYPE_POWERUP_FACIEXEC) {
		                    if (j == 0) {// 料金
		                        value = YEN((long) level5[j][0]);
		                        value2 = YEN((long) level5[j][1]);
		                    } else if (apdat_.sysSave_.ints[17] == 0) {
		                        value += "　";
		                        value2 += "　";
		                    }
		                }
		                if (0 <= frame3 && level5[j][0] != level5[j][1]) {
		                    String value3 = java.lang.JString.ValueOf(level5[j][1] - level5[j][0]);
		                    if (j == 0) {// 料金
		                        value3 = YEN("", (long) (level5[j][1] - level5[j][0]));
		                    }
		                    if (level5[j][1] >= level5[j][0]) {
		                        value3 = "+" + value3;
		                    }
		                    if (frame3 < 40 && frame3 % 14 >= 6) {
		                        g.SetColor(level5[j][1] >= level5[j][0] ? Graphics.GetColorOfRGB(0, 0, 255) : Graphics.GetColorOfRGB(255, 0, 0));
		                        g.DrawString(value3, px2[1] - 18, y5, 17);
		                    }
		                    if (frame3 < 40) {
		                        g.SetColor(30, 30, 30);
		                        g.DrawString(value, rpx2, y5, 4);
		                    } else {
		                        int value4 = frame3 - 40;
		                        g.SetClip(0, y5, 240, 12);
		                        g.SetColor(30, 30, 30);
		                        g.DrawString(value, rpx2, y5 - value4, 4);
		                        g.SetColor(level5[j][1] >= level5[j][0] ? Graphics.GetColorOfRGB(0, 0, 255) : Graphics.GetColorOfRGB(255, 0, 0));
		                        g.DrawString(value3, px2[1] - 18, y5 - value4, 17);
		                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
		                        g.DrawString(value2, rpx2, y5 + AppData.ClampMin(14 - value4, 0), 4);
		                        g.ClearClip();
		                    }
		                } else {
		                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
		                    g.DrawString(value, rpx2, y5, 4);
		                }
		            }
		            y1 = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
		            if (canPowerup) {
			            if (!isMaterialOnly && frame3 >= 7) {
			                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			                g.DrawString("効果がありませんでした…", 120, y1, 2);
			                apdat_.resCom_.seb[4].Frame();
			                apdat_.resCom_.seb[4].Draw(g, box[WNDRET_BOX_RIGHT] - 5, box[WNDRET_BOTTOM] - 5, apdat_.resCom_.img);
			            }
		            } else {
			            if (frame3 >= 54) {
			                String value6 = "";
			                for (int j = 0; j < level5.Length; j++) {
			                    if (level5[j][0] != level5[j][1]) {
			                        if (value6.Length > 0) {
			                            value6 += "と";
			                        }
			                        value6 += j != 0 ? "品質" : "料金";
			                    }
			                }
			                value6 += "が";
			                value6 = LT(value6);
			                if (ary1_0[2] <= 0) {
			                    value6 += LT("ダウン…");
			                } else if (ary1_0[2] <= 4) {
			                    value6 += LT("少しアップしました");
			                } else if (ary1_0[2] <= 8) {
			                    value6 += LT("アップしました!!");
			                } else {
			                    value6 += LT("大幅にアップしました!!");
			                }
			                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			                g.DrawString(value6, 120, y1, 2);
			                apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 5, box[WNDRET_BOTTOM] - 5, 4, frame3 - 54);
			            }
		            }
		            surface.GameView.AddTouch(2);
	            } else {
	                if (ary1_0[0] == 1) {
	                    // 魅力
	                    int[] pt = (int[]) ary1_.ElementAt(1);
	                    int py = y1 + 30;
	                    g.SetClip(box[WNDRET_BOX_LEFT] + 2 + 1, box[WNDRET_BOX_TOP] + 2 + 1, box[WNDRET_BOX_WIDTH] - 7, box[WNDRET_BOX_BOTTOM] - 40 - (box[WNDRET_BOX_TOP] + 2 + 1));
	                    apdat_.DrawChipModel(g, chipModel_, 120 + offsetY2, py + offsetX2, false, building == null ? chipModel_.frame_ : building.frame_, true, null, (game.Human) null, mapchip_, 0);
	                    g.ClearClip();

	                    int px = 84;
	                    int px2 = 156;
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
		                    g.DrawString(value, px2 + 10, py, 17);
	                    }
	                    
	                    int value2 = AppData.ClampMin(frame_ - 40, 0);
	                    g.SetClip(0, py, 240, 12);
	                    apdat_.DrawNumImage(g, 88, pt[0], px2, py - AppData.ClampMax(value2, 14), 0, 4);
	                    apdat_.DrawNumImage(g, 88, pt[1], px2, py + 14 - AppData.ClampMax(value2, 14), 0, 4);
	                    g.ClearClip();

	                }
	                
	                y1 = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
	                if (frame_ >= 54 && ary1_0[0] != 0) {
		                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
		                int[] command = null;
		                if (ary1_.Size() <= 4-2) {
		                	command = DrawCommand(g, "了解", 120, y1, 2, true, 10, true);
		                } else {
		                	command = DrawCommand(g, "さらに!!", 120, y1, 2, true, 10, true);
		                }
		                surface.GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
	                } else {
	                	surface.GameView.AddTouch(2);
	                }
	            }
			} else if (type_ == TYPE_HORSE_ACCIDENT) {
                if (apdat_.IsTopForm(this)) {
                    apdat_.DrawWindow(g, 200, 170, 0, "イベント");
                    apdat_.DrawBox(g, 26, 54, 198 + 14, 170 + 21 + 8);

                    int eventId = eventIds_[page_];
                    int px = 120 - (200 - 14) / 2;
                    int py = 56;
                    resEvents_[eventId].seb[0].DrawFrame(g, px + 2, py + 2, resEvents_[eventId].img, 0);

                    g.SetClip(px + 3, py + 2 + 1, 178, 79);

                    // 馬絵
                    int px2 = 120;
                    int py2 = py + 72;
                    apdat_.DrawHorse(g, px2, py2, horse_, 0, 2);
                    apdat_.DrawHorse(g, px2, py2, horse_, 6, 3);
                    apdat_.resCom_.DrawSeb(g, px2 + 12, py2 - 18, 87, 2);

                    frame_++;
                    int frameProgress = frame_ * 3;
                    if (frameProgress >= 49) {
                        frameProgress = 49;
                    }
                    g.SetClip(px + 1, py + 90, 182, frameProgress);
                    string text2 = "";
                    if (horse_.healthState_ == 1) {
                        text2 = LT("<co=60,100,200><0></co>が<co=255,0,0>消耗</co>…<br>スタミナが低下します", horse_.name_);
                    } else if (horse_.healthState_ == 2) {
                        text2 = LT("<co=60,100,200><0></co>が<co=255,0,0>骨折</co>…\n速度が低下します", horse_.name_);
                    }
                    TextLayout.Draw(g, text2, px + 1, py + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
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
                    g.DrawImage(imgTmp_, px + 3, py + 2 + 1);
                    g.SetClip(px + 3, py + 2 + 1, 178, 79);

                    frame_++;
                    int frameProgress = frame_ * 3;
                    if (frameProgress >= 49) {
                        frameProgress = 49;
                    }
                    g.SetClip(px + 1, py + 90, 182, frameProgress);
                    string text2 = LT("<co=60,100,200><0></co>が<br>静かに息を引き取りました…<br>享年 <1>歳でした", horse_.name_ +"\t" +horse_.age_);
                    TextLayout.Draw(g, text2, px + 1, py + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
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

                    try {
	                    // 馬絵
	                    int n = 0;
	                    int n2 = 1;
	                    int n3 = 2;
	                    int n4 = 3;
	                    int n5 = loopCounter_;
	                    int n6 = 4;
	                    int[] array = list5_;
	                    int n7 = 1;
	                    if (n6 == 4) {
	                        n7 = 3;
	                    }
	                    if (array[n4] != 0) {
	                        n7 = 1;
	                    }
	                    if (array[n2] < n7) {
	                        ++array[n2];
	                    } else if (array[n2] > n7) {
	                        --array[n2];
	                    }
	                    if (array[n4] > 0) {
	                        ++array[n4];
	                        if (array[n4] > 5) {
	                            array[n4] = 0;
	                            array[n3] = (array[n3] + 1) % 2;
	                        }
	                    }
	                    int n8 = array[n];
	                    if (array[n3] == 0) {
	                        array[n] += array[n2];
	                        if (array[n4] == 0 && n8 < 60 && 60 <= array[n]) {
	                            array[n4] = 1;
	                        }
	                    }
	                    else {
	                        array[n] -= array[n2];
	                        if (array[n4] == 0 && array[n] <= -60 && -60 < n8) {
	                            array[n4] = 1;
	                        }
	                    }
	                    int n9 = 0;
	                    int n10 = 1;
	                    if (array[n3] == 0) {
	                        n10 = 1;
	                        if (array[n4] >= 1) {
	                            n10 = 3;
	                            n9 -= 4;
	                        }
	                    }
	                    else if (array[n3] == 1) {
	                        n10 = 5;
	                        if (array[n4] >= 1) {
	                            n10 = 7;
	                        }
	                    }
	                    apdat_.DrawHorse(g, px + 93 + array[n], py + 70 + n9, horse_, 0, apdat_.GetHorseFrame(0, n5, n10));
	                    apdat_.DrawHorse(g, px + 93 + array[n], py + 70 + n9, horse_, n6, apdat_.GetHorseFrame(n6, n5, n10));
                    } catch (Exception) {
                    }
                    
                    frame_++;
                    int frameProgress = frame_ * 3;
                    if (frameProgress >= 49) {
                        frameProgress = 49;
                    }
                    g.SetClip(px + 1, py + 90, 182, frameProgress);
                    string text2 = LT("<co=60,100,200><0></co>が<br>全快しました!!", horse_.name_);
                    TextLayout.Draw(g, text2, px + 1, py + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                    g.ClearClip();
                    if (17 <= frame_) {
                        apdat_.resCom_.seb[4].Draw(g, 120 + 200 / 2 - 17, py + 90 + 48, apdat_.resCom_.img);
                    }

                    surface.GameView.AddTouch(2);
                } else {
                    return;
                }
			} else {
				_draw6(g);
			}
		}
	}
}
