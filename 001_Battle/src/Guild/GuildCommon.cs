/*
 * Fills guild UI widgets from server guild and member structures plus database lookups, and offers
 * helpers for dialogs and typed text. The banner and button setters find child objects by name,
 * load the leader's face atlas through LoadBundleFaceAtlas, tint the frame with the unit type's
 * colour and write labels through UIToolCommon. Policy and join-permission numbers become
 * message-table text through GuildPolicyText and GuildJoinPermissionText, which every dialog
 * setter shares. GetSelectPolisy and GetSelectPermission turn selected widget names back into
 * those numbers. CreateDlg2 and BackBtnAble both act on the back button stored at MAIN_BACKBTN in
 * the guild scene's UI array.
 */
using UnityEngine;
using System.Collections.Generic;

using AttractInput;

namespace Guild
{
	public class GuildCommon
	{
		/// <summary>
		/// Turns a unit index into an atlas label through UnitParam, fetches the object for that
		/// label and returns its UIAtlas component; the result is not checked before GetComponent
		/// is called.
		/// </summary>
		public UIAtlas LoadBundleFaceAtlas( int index )

		{
            GameObject resultObject;
			int labelId = g_db.UnitParam.get_faceAtlasLabel(index);
            // In editor debug mode the raw editor object is returned at once, so the UI bundle is
            // never consulted on that path.
            if (AttractUserInput.Singleton.IsEditorDebug())
            {
                resultObject = AttractUserInput.Singleton.EditorRawGameObject(labelId);
				return resultObject.GetComponent<UIAtlas>();
            }


			resultObject = AttractUserInput.Singleton.GetUIBundle().GetAtlasBundle(labelId);

			return resultObject.GetComponent<UIAtlas>();
		}


		/// <summary>
		/// Same lookup as LoadBundleFaceAtlas, but the caller's value is used directly as the atlas
		/// label with no UnitParam conversion.
		/// </summary>
		public UIAtlas LoadBundleStampAtlas( int labelId )
		{
            GameObject resultObject;
            if (AttractUserInput.Singleton.IsEditorDebug())
            {
                resultObject = AttractUserInput.Singleton.EditorRawGameObject(labelId);
                return resultObject.GetComponent<UIAtlas>();
            }
			resultObject = AttractUserInput.Singleton.GetUIBundle().GetAtlasBundle(labelId);
			return resultObject.GetComponent<UIAtlas>();
		}



        /// <summary>
        /// Every part of the banner is looked up by name and skipped when absent, so a banner
        /// prefab missing one widget still has the rest filled in. The font is applied first,
        /// before any text is written.
        /// </summary>
        public void SetGuildInfoBanner(GameObject go, REM_STRUCT_guild_info info)
        {
            AttractUserInput.Singleton.SettingRodinFont(go);
            
            //代表者のアイコン設定
            var tm = AttractUserInput.Singleton.SearchObject(go, "Unit_Chr_001");
            if(tm)
            {
                var sprite_go = tm.GetComponent<UISprite>();
                if(sprite_go)
                {
					// Both the atlas and the sprite name come from the same leader UnitId, so the
					// icon is always taken from that unit's own face atlas.
					sprite_go.atlas = LoadBundleFaceAtlas( info.master_character.leader.UnitId );
					sprite_go.spriteName = g_db.UnitParam.get_faceIconName(info.master_character.leader.UnitId);
                }
            }

            var sp = AttractUserInput.Singleton.SearchObject(go, "Frame01");
            if(sp)
            {
                var sprite_go = sp.GetComponent<UISprite>();
                if(sprite_go)
                {
                    int type = g_db.UnitParam.get_type(info.master_character.leader.UnitId);
                    // The four channels come from the UnitType colour table at indexes 0 to 3, in
                    // the RGBA order of the Color32 constructor. Each int is cast to byte in an
                    // unchecked context, so a table value of 256 would become 0.
                    Color col =  new Color32(
                                            (byte)g_db.UnitType.get_color(type, 0),
                                            (byte)g_db.UnitType.get_color(type, 1),
                                            (byte)g_db.UnitType.get_color(type, 2),
                                            (byte)g_db.UnitType.get_color(type, 3)
                                            );
                    sprite_go.color = col;
                }
            }

            // 聯隊名
            GameObject gname = AttractUserInput.Singleton.SearchObject(go, "Label_RegimentName");
            if(gname)
            {
                UIToolCommon.SetLabelText(gname.transform, info.guild_name);
            }

            //聯隊長の名前
            GameObject name = AttractUserInput.Singleton.SearchObject( go, "Label_PlayerName" );
            if(name)
            {
                UIToolCommon.SetLabelText(name.transform, info.master_character.name);
            }
            // rank
            GameObject rank = AttractUserInput.Singleton.SearchObject( go, "Num_Rank_Set01" );
            if(rank)
            {
                // The three digit-slot object names are passed together with the array that
                // NumberNumData builds from the leader's rank, and SetNumSprite fills the slots
                // from the two.
                string[] Object_Name = new string[] {"Num_Rank_001", "Num_Rank_010", "Num_Rank_100"};
                int[] Display_Number = AttractUserInput.Singleton.NumberNumData(info.master_character.rank);
                UIToolCommon.SetNumSprite(rank.transform, Object_Name, Display_Number);
            }

            
            //方針
            GameObject met = AttractUserInput.Singleton.SearchObject(go, "Label_Method");
            if(met)
            {
                UIToolCommon.SetLabelText(met.transform, GuildPolicyText(info.policy));
            }

            GameObject gtime = AttractUserInput.Singleton.SearchObject(go, "Label_LastPlayTime");
            if(gtime)
            {
                UIToolCommon.SetLabelText(gtime.transform, AttractUserInput.Singleton.LastDateText(info.guild_lastdate));
            }
        }

        





        /// <summary>
        /// Policies 1 to 5 map to messages 372 down to 368, so policy 2 shows message 371. Every
        /// other value, including the 0 that GetSelectPolisy returns for an unknown name, falls
        /// through to message 367.
        /// </summary>
        public string GuildPolicyText(int policy_no)
        {
            switch (policy_no)
            {
                case 1:
                    return g_db.UIMessageTable.get_message(372);

                case 2:
                    return g_db.UIMessageTable.get_message(371);

                case 3:
                    return g_db.UIMessageTable.get_message(370);

                case 4:
                    return g_db.UIMessageTable.get_message(369);

                case 5:
                    return g_db.UIMessageTable.get_message(368);

                default:
                    return g_db.UIMessageTable.get_message(367);
            }
        }


        /// <summary>
        /// Permission 1 shows message 373 and permission 2 shows message 374. Any other value,
        /// including 0, shows message 367, the same fallback text that GuildPolicyText uses.
        /// </summary>
        public string GuildJoinPermissionText(int perm_no)
        {
            switch (perm_no)
            {
                case 1:
                    return g_db.UIMessageTable.get_message(373);

                case 2:
                    return g_db.UIMessageTable.get_message(374);

                default:
                    return g_db.UIMessageTable.get_message(367);
            }
        }



        /// <summary>
        /// Labels are found with Transform.Find, which treats a plain name as a direct child of go.
        /// Unlike the banner setters there is no presence check, so the result of Find goes
        /// straight to SetLabelText. The header text is read from the header table, not the message
        /// table.
        /// </summary>
        public void SetCreateGuildInfoDialog(GameObject go, Guild_Net.NewGuildParam param)
        {
            //タイトル
            Transform label = go.transform.Find("Label_DialogHeader");
            UIToolCommon.SetLabelText(label, g_db.UIMessageTable.get_header(244)); //聯隊結成確認

            //聯隊名
            Transform label2 = go.transform.Find("Label_RegimentName");
            UIToolCommon.SetLabelText(label2, param.guildName);

            //方針
            string policy = GuildPolicyText(param.guildPolicy);
            Transform label3 = go.transform.Find("Label_RegimentPolicy");
            UIToolCommon.SetLabelText(label3, policy);

            //参加条件
            string permission = GuildJoinPermissionText(param.guildPermission);
            Transform label4 = go.transform.Find("Label_ParticipationExamination");
            UIToolCommon.SetLabelText(label4, permission);

            //コメント
            Transform label5 = go.transform.Find("Label_Comment");
            UIToolCommon.SetLabelText(label5, param.guildDescription);

        }

        /// <summary>
        /// Uses the same label names and order as MyGuildDetailDialog, which fills the same layout
        /// from the my-info structure, so a label rename must be made in both methods.
        /// </summary>
        public void GuildDetailDialog(GameObject dlg, REM_STRUCT_guild_info pram)
        {
            //聯隊名
            Transform label = dlg.transform.Find("Label_DialogHeader");
            UIToolCommon.SetLabelText(label, pram.guild_name);

            //聯隊長名
            Transform label2 = dlg.transform.Find("Label_GuildMaster");
            UIToolCommon.SetLabelText(label2, pram.master_character.name);

            //聯隊方針
            Transform label3 = dlg.transform.Find("Label_Policy");
            UIToolCommon.SetLabelText(label3, GuildPolicyText(pram.policy));

            //参加条件
            Transform label4 = dlg.transform.Find("Label_authentication");
            UIToolCommon.SetLabelText(label4, GuildJoinPermissionText(pram.permission_system));

            //メンバー数
            Transform label5 = dlg.transform.Find("Label_Member");
            // The member count is written as a plain decimal number, with no cap and no total.
            UIToolCommon.SetLabelText(label5, pram.number_of_members.ToString());

            //最終更新
            Transform label6 = dlg.transform.Find("Label_Update");
            UIToolCommon.SetLabelText(label6, AttractUserInput.Singleton.LastDateText(pram.guild_lastdate));

            //コメント
            Transform label7 = dlg.transform.Find("Label_Comment");
            UIToolCommon.SetLabelText(label7, pram.description);
        }


        public void MyGuildDetailDialog(GameObject dlg, REM_STRUCT_guild_my_info pram)
        {
            //聯隊名
            Transform label = dlg.transform.Find("Label_DialogHeader");
            UIToolCommon.SetLabelText(label, pram.guild_name);

            //聯隊長名
            Transform label2 = dlg.transform.Find("Label_GuildMaster");
            UIToolCommon.SetLabelText(label2, pram.master_character.name);

            //聯隊方針
            Transform label3 = dlg.transform.Find("Label_Policy");
            UIToolCommon.SetLabelText(label3, GuildPolicyText(pram.policy));

            //参加条件
            Transform label4 = dlg.transform.Find("Label_authentication");
            UIToolCommon.SetLabelText(label4, GuildJoinPermissionText(pram.permission_system));

            //メンバー数
            Transform label5 = dlg.transform.Find("Label_Member");
            UIToolCommon.SetLabelText(label5, pram.number_of_members.ToString());

            //最終更新
            Transform label6 = dlg.transform.Find("Label_Update");
            UIToolCommon.SetLabelText(label6, AttractUserInput.Singleton.LastDateText(pram.guild_lastdate));

            //コメント
            Transform label7 = dlg.transform.Find("Label_Comment");
            UIToolCommon.SetLabelText(label7, pram.description);
        }


        /// <summary>
        /// Maps the widget names to policies in reverse order, so Label_Policy_01 gives 5 and
        /// Label_Policy_05 gives 1. Any other name gives 0, which GuildPolicyText shows as message
        /// 367.
        /// </summary>
        public void GetSelectPolisy(string g_name, out int policy)
        {
            switch (g_name) 
            {
                case "Label_Policy_01":
                    policy = 5;
                    break;

                case "Label_Policy_02":
                    policy = 4;
                    break;

                case "Label_Policy_03":
                    policy = 3;
                    break;

                case "Label_Policy_04":
                    policy = 2;
                    break;

                case "Label_Policy_05":
                    policy = 1;
                    break;

                default:
                    policy = 0;
                    break;
            }
        }



        /// <summary>
        /// A null or destroyed object gives 1, because of Unity's bool conversion. Label_Policy_01
        /// gives 1 and Label_Policy_02 gives 2. Label_Policy_03 and any other name give 0.
        /// </summary>
        public void GetSelectPermission(GameObject g_name, out int perm)
        {
            if(g_name)
            {
                switch (g_name.name) 
                {
                    case "Label_Policy_01":
                        perm = 1;
                        break;

                    case "Label_Policy_02":
                        perm = 2;
                        break;

                    case "Label_Policy_03":
                        perm = 0;
                        break;

                    default:
                        perm = 0;
                        break;
                }
            }
            else
            {
                perm = 1;
            }
            
        }



        /// <summary>
        /// Fills a member banner the same way SetGuildInfoBanner fills a guild banner, reading from
        /// the member's own leader, name, rank and last date, and adds a PvP class label. Each
        /// widget is skipped when it is not found.
        /// </summary>
        public void SetMemberBanner(GameObject go, REM_STRUCT_guild_member member)
        {
            AttractUserInput.Singleton.SettingRodinFont(go);


            //所属してる聯隊メンバーのアイコン設定
            var tm = AttractUserInput.Singleton.SearchObject(go, "Unit_Chr_001");
            if(tm)
            {
                var sprite_go = tm.GetComponent<UISprite>();
                if(sprite_go)
                {
					sprite_go.atlas = LoadBundleFaceAtlas( member.leader.UnitId );
					sprite_go.spriteName = g_db.UnitParam.get_faceIconName(member.leader.UnitId);
                }
            }

            var sp = AttractUserInput.Singleton.SearchObject(go, "Frame01");
            if(sp)
            {
                var sprite_go = sp.GetComponent<UISprite>();
                if(sprite_go)
                {
                    int type = g_db.UnitParam.get_type(member.leader.UnitId);
                    Color col =  new Color32(
                                            (byte)g_db.UnitType.get_color(type, 0),
                                            (byte)g_db.UnitType.get_color(type, 1),
                                            (byte)g_db.UnitType.get_color(type, 2),
                                            (byte)g_db.UnitType.get_color(type, 3)
                                            );
                    sprite_go.color = col;
                }
            }


            // 所属聯隊員名
            GameObject name = AttractUserInput.Singleton.SearchObject( go, "Label_PlayerName" );
            if(name)
            {
                UIToolCommon.SetLabelText(name.transform, member.name);
            }
            // 所属聯隊員Class
            GameObject pvp_class = AttractUserInput.Singleton.SearchObject( go, "Label_Class" );
            if(pvp_class)
            {
				int svr_pvp_rank = member.pvp_class;
				string classname_string;
				// A class index is shown only when it lies from 1 up to one less than the table
				// size. With a size of 10, class 9 shows its name, while 0, negative values and 10
				// or more leave the label empty.
				if (svr_pvp_rank > 0 && svr_pvp_rank < g_db.PvPClassParam.GetSize()) {
					classname_string = g_db.PvPClassParam.get_className(svr_pvp_rank);
				} else {
					classname_string = string.Empty;
				}
                UIToolCommon.SetLabelText(pvp_class.transform, classname_string );
            }
            // 所属聯隊員rank
            GameObject rank = AttractUserInput.Singleton.SearchObject( go, "Num_Rank_Set01" );
            if(rank)
            {
                string[] Object_Name = new string[] {"Num_Rank_001", "Num_Rank_010", "Num_Rank_100"};
                int[] Display_Number = AttractUserInput.Singleton.NumberNumData(member.rank);
                UIToolCommon.SetNumSprite(rank.transform, Object_Name, Display_Number);
            }

            //最終更新
            GameObject gtime = AttractUserInput.Singleton.SearchObject(go, "Label_LastPlayTime");
            if(gtime)
            {
                UIToolCommon.SetLabelText(gtime.transform, AttractUserInput.Singleton.LastDateText(member.lastdate));
            }

        }

        /// <summary>
        /// Unlike SetMemberBanner, this does not set the font. The name, class, last-play-time and
        /// ID labels are written without a presence check. troophy acts only as a switch: any value
        /// other than -1 shows the member's trophy count, and its own value is never read.
        /// </summary>
        public void SetMemberBtn(GameObject target, REM_STRUCT_guild_member member, int troophy = -1)
        {
            //所属してる聯隊メンバーのアイコン設定
            var tm = AttractUserInput.Singleton.SearchObject(target, "Unit_Chr_001");
            if(tm)
            {
                var sprite_go = tm.GetComponent<UISprite>();
                if(sprite_go)
                {
					sprite_go.atlas = LoadBundleFaceAtlas( member.leader.UnitId );
					sprite_go.spriteName = g_db.UnitParam.get_faceIconName(member.leader.UnitId);
                }
            }

            var sp = AttractUserInput.Singleton.SearchObject(target, "Frame01");
            if(sp)
            {
                var sprite_go = sp.GetComponent<UISprite>();
                if(sprite_go)
                {
                    int type = g_db.UnitParam.get_type(member.leader.UnitId);
                    Color col =  new Color32(
                                            (byte)g_db.UnitType.get_color(type, 0),
                                            (byte)g_db.UnitType.get_color(type, 1),
                                            (byte)g_db.UnitType.get_color(type, 2),
                                            (byte)g_db.UnitType.get_color(type, 3)
                                            );
                    sprite_go.color = col;
                }
            }

            // 所属聯隊員rank
            GameObject rank = AttractUserInput.Singleton.SearchObject( target, "Num_Rank_Set01" );
            if(rank)
            {
                string[] Object_Name = new string[] {"Num_Rank_001", "Num_Rank_010", "Num_Rank_100"};
                int[] Display_Number = AttractUserInput.Singleton.NumberNumData(member.rank);
                UIToolCommon.SetNumSprite(rank.transform, Object_Name, Display_Number);
            }


            GameObject tarminalname = AttractUserInput.Singleton.SearchObject( target, "Label_PlayerName" );
            UIToolCommon.SetLabelText(tarminalname, member.name);

            GameObject label = AttractUserInput.Singleton.SearchObject( target, "Label_Class" );
            if (troophy != -1) {
                int pvp_trophy = member.pvp_trophy;
                // The trophy text is message 383, then message 401, then the member's trophy
                // count, joined with no separators.
                var textString = g_db.UIMessageTable.get_message (383)
                    + g_db.UIMessageTable.get_message (401)
                    + pvp_trophy.ToString ();
                UIToolCommon.SetLabelText (label, textString);
            } else {
                int pvp_rank = member.pvp_class;
                // The class name is looked up with the raw server class value. There is no range
                // check, unlike the one in SetMemberBanner.
                UIToolCommon.SetLabelText (label, g_db.PvPClassParam.get_className (pvp_rank));
            }

            GameObject label3 = AttractUserInput.Singleton.SearchObject(target, "Label_LastPlayTime");
            UIToolCommon.SetLabelText(label3, AttractUserInput.Singleton.LastDateText(member.lastdate));



            GameObject Icon = AttractUserInput.Singleton.SearchObject(target, "MasterIcon");
            if(Icon)
            {
                // Position 1 shows the icon with sprite _001 and position 2 shows it with sprite
                // _002. Any other position hides the icon, so an icon reused for an earlier member
                // is turned off again.
                if(member.position == 1)
                {
                    Icon.SetActive(true);
                    UIToolCommon.ChangeSpriteData(Icon.transform, "MasterIcon_Normal_001");
                }
                else if(member.position == 2)
                {
                    Icon.SetActive(true);
                    UIToolCommon.ChangeSpriteData(Icon.transform, "MasterIcon_Normal_002");
                }
                else
                {
                    Icon.SetActive(false);
                }

            }

            GameObject label4 = AttractUserInput.Singleton.SearchObject(target, "Label_IDNumber");
            // The invite code is written as the default ToString of its value.
            UIToolCommon.SetLabelText(label4, member.invite_code.ToString());
        }

        /// <summary>
        /// The back button is disabled before the dialog is created, and it stays disabled until a
        /// caller re-enables it through BackBtnAble. The dialog is then initialised with the given
        /// id, callback and appendMode, and the two remaining flags are fixed to false.
        /// </summary>
        public CommonDlgCtrl002 CreateDlg2(int dlgId, CommonDlgCtrl002.CommonDlg_EndCallback callback, bool appendMode = false)
        {
            GameObject target = GuildSceneManager.instance.ui_Array.GetObj((int)ObjectIndex.MAIN_BACKBTN);
            UIImageButton bt = target.GetComponent<UIImageButton>();
            
            if (bt != null)
            {
                bt.isEnabled = false;
            }

            CommonDlgCtrl002 dlgCtrl = UIToolCommon.CreateCommonDialog();

            dlgCtrl.CommonDlg02_Initialize(false, dlgId, callback, appendMode, false);

            return dlgCtrl;
        }


        /// <summary>
        /// Sets the enabled state of the scene's back button. When the object has no UIImageButton
        /// component, the call does nothing.
        /// </summary>
        public	void	BackBtnAble(bool flag)
        {
            GameObject target = GuildSceneManager.instance.ui_Array.GetObj((int)ObjectIndex.MAIN_BACKBTN);
            UIImageButton bt = target.GetComponent<UIImageButton>();
            
            if (bt != null)
            {
                bt.isEnabled = flag;
            }
        }


        /// <summary>
        /// Walks the text one UTF-16 unit at a time, keeping count as the number of characters
        /// since the last line break. An existing "\n" resets count to 0. A character that arrives
        /// when count is already above cut_point gets a "\n" inserted before it, and count restarts
        /// at 1, so each line holds cut_point+1 characters. For example, "abcdef" with a cut_point
        /// of 3 becomes "abcd\nef". An empty string returns empty.
        /// </summary>
        public string CheckInputMessage(string textureString, int cut_point)
        {
            string return_str = string.Empty;

            int count = 0;
            for (int i = 0; i < textureString.Length; i++)
            {
                string c = textureString.Substring(i, 1);
                if(c == "\n")
                {
                    count = 0;
                    return_str += c;
                }
                else
                {
                    if (count > cut_point)
                    {
                        return_str += "\n";
                        return_str += c;
                        count = 1;
                    }
                    else
                    {
                        return_str += c;
                        count += 1;
                    
                    }
                }
            }

            return return_str;
        }



        /// <summary>
        /// While UIToolCommon.CountChar reports more than two "\n", the text from the last "\n" to
        /// the end is removed and the method recurses, so at most three lines survive. For example,
        /// "a\nb\nc\nd" becomes "a\nb\nc" after one pass, and that string is returned.
        /// </summary>
        public string CheckOverReturnNum(string str)
        {
            string return_str = str;
            char shearch_key = '\n';
            int count = UIToolCommon.CountChar(str, shearch_key);

            if(count > 2)
            {
                var last = return_str.LastIndexOf("\n");
                var all = str.Length;
                // Remove uses the length of the current string, which on each recursive call is
                // the already-shortened string, so the cut always runs to its end.
                var last_str = return_str.Remove(last, (all - last));
                return_str = last_str;
            }
            else
            {
                return return_str;
            }
            
            return CheckOverReturnNum(return_str);
        }
    }
}
