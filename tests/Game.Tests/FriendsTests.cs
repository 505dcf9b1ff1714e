/*
 * Walks a logged-in player into the friend scene and checks each tab's flow. It covers finding and
 * requesting friends, then deleting, gifting and messaging from the list. It also covers handling
 * sent and received requests, reading and deleting messages, and the profile popup. Text is read
 * straight from UILabel components and from FriendDataManager.Ins, and RunUntil waits out changes
 * that come after a server answer. Screen's Answer supplies other server answers, which are set
 * before EnterFriends so that the login already uses them.
 */
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Screen;

namespace Game.Tests
{
    /// <summary>
    /// The friend scene's jobs (FriendScene, from the lobby's friend button): find friends, the
    /// friend list, requests, messages and profiles, on the server stand-in's data.
    /// </summary>
    public class FriendsTests : IClassFixture<ServerFixture>
    {
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string F = "UIRoot/AnchorCenter/";
        /// <summary>
        /// The common popup's message label, where refusals and results are shown.
        /// </summary>
        private const string POPUP = TOP + "pfCommonPopup(Clone)/Popup/Label_Message";
        /// <summary>
        /// Rows of the find-friend grid are named with three-digit numbers, such as 000 and 001.
        /// </summary>
        private const string FIND = F + "FindFriend/MainPanel/ScrollView/Grid/";
        private readonly GameServerStandIn server;

        public FriendsTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void FindFriendsListsSearchesAndRequests()
        {
            using (PlayerSession session = EnterFriends())
            {
                Click(session, F + "TabButtons/FindFriendButton");
                // The request dialog opens before the names are read, so the row labels and the
                // dialog's notice are checked together; the notice names the player in row 001.
                Click(session, FIND + "001/Button/RequestButton");
                Assert.Equal("하늘", Text(FIND + "000/RankAndNickName/NIckNameLabel"));
                Assert.Equal("바다", Text(FIND + "001/RankAndNickName/NIckNameLabel"));
                Assert.Equal("[FFFF00]바다[-] 님에게\n 친구요청을 하시겠습니까?", Text(TOP + "PF_Dialogue_FindFriend(Clone)/NoticeLabel/NoticeText"));
                Click(session, TOP + "PF_Dialogue_FindFriend(Clone)/Button/ConfirmButton");
                // After confirming, the dialog must close and row 001 must be present again before
                // the flag is read.
                Assert.True(session.RunUntil(() => PlayerSession.Find(TOP + "PF_Dialogue_FindFriend(Clone)") == null, 300));
                Assert.True(session.RunUntil(() => PlayerSession.Find(FIND + "001") != null, 300));
                // The sent-request tab's isSendRequestAdd flag records that a request was added.
                Assert.True(FriendDataManager.Ins.friendManager.goSendRequest.GetComponent<SendRequestTab>().isSendRequestAdd);

                // Typing a nickname and pressing the search's request button replaces the grid's
                // rows with the search results.
                session.Type(F + "FindFriend/NickNameWriteForRequest/WriteNickName", "별");
                Click(session, F + "FindFriend/NickNameWriteForRequest/RequestButton");
                // The existence check comes first because Text asserts that its object exists, so
                // calling Text alone would fail the test on the first poll instead of waiting.
                Assert.True(session.RunUntil(() => PlayerSession.Find(FIND + "000/RankAndNickName/NIckNameLabel") != null
                    && Text(FIND + "000/RankAndNickName/NIckNameLabel") == "별빛", 300));
                Assert.Equal("별님", Text(FIND + "001/RankAndNickName/NIckNameLabel"));
            }
        }

        [Fact]
        public void FindFriendsRefusesARequestWhenTheFriendListIsFull()
        {
            // Set before the session starts, so that the login's user data already reports a full
            // friend list.
            server.SetAnswer("page/User/getUserData.aspx", Answer("user-friends-full.json"));
            using (PlayerSession session = EnterFriends())
            {
                Click(session, F + "TabButtons/FindFriendButton");
                Click(session, FIND + "000/Button/RequestButton");
                Assert.Equal("친구수가 최대입니다.", WaitText(session, POPUP));
                // When the list is full, no confirm dialog opens at all.
                Assert.Null(PlayerSession.Find(TOP + "PF_Dialogue_FindFriend(Clone)"));
            }
        }

        [Fact]
        public void FriendListDeletesGivesPointsAndSendsMessages()
        {
            // The bare item path and its '#2' form name different list rows that share one name.
            string item = F + "FriendList/MainPanel/ScrollView/Grid/PF_Item_FriendList(Clone)";
            string dialog = TOP + "PF_Dialogue_MessageSendToFriend(Clone)/";
            using (PlayerSession session = EnterFriends())
            {
                // Two friends are listed at first, and deleting one must bring the count down to
                // 1.
                Assert.Equal("2", Text(F + "FriendList/FriendCount/Label"));
                Click(session, item + "#2/Button/DeleteButton");
                Assert.Equal("정말 [FFFF00]유리[FFFFFF] 님을 삭제하시겠습니까?", Text(TOP + "PF_Dialogue_Common2(Clone)/NoticeLabel/NoticeText"));
                Click(session, TOP + "PF_Dialogue_Common2(Clone)/Button/ConfirmButton");
                // The count changes only after the delete reaches the server, so it is polled.
                Assert.True(session.RunUntil(() => Text(F + "FriendList/FriendCount/Label") == "1", 300));

                Click(session, item + "/Button/GiftButton");
                // ShowCoolTime appears under the gift button once the gift goes through, and
                // afterwards the first friend's closeness reads 46.
                Assert.True(session.RunUntil(() => PlayerSession.Find(item + "/Button/GiftButton/ShowCoolTime") != null, 300));
                Assert.Equal(46, FriendDataManager.Ins.userFriend_List[0].closeness);

                Click(session, item + "/Button/MessageButton");
                // Sending before anything is typed is refused with the empty-message popup.
                Click(session, dialog + "Button/SendButton");
                Assert.Equal("빈 메세지는 보낼수 없습니다.", WaitText(session, POPUP));
                // Each refusal popup is closed by its touch panel before typing again.
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                session.Type(dialog + "InputText", "나는 운영자다");
                Click(session, dialog + "Button/SendButton");
                // A message that contains a forbidden word is refused, and the popup names the
                // word in red colour markup.
                Assert.Equal("금칙어가 포함되어 있습니다.\n비속어 : [FF0000]운영자[-]", WaitText(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                session.Type(dialog + "InputText", "오늘 같이 출격해요");
                Click(session, dialog + "Button/SendButton");
                // A valid message closes the dialog, and that is the only sign of success checked.
                Assert.True(session.RunUntil(() => PlayerSession.Find(dialog) == null, 300));
            }
        }

        [Fact]
        public void RequestsAreCancelledAcceptedAndRefused()
        {
            string sent = F + "SendRequest/MainPanel/ScrollView/Grid/";
            string received = F + "ReceiveRequest/MainPanel/ScrollView/Grid/PF_Item_ReceiveRequest(Clone)";
            string confirm = TOP + "PF_Dialogue_Common2(Clone)/Button/ConfirmButton";
            using (PlayerSession session = EnterFriends())
            {
                Click(session, F + "TabButtons/SendRequestButton");
                // The cancel dialog opens from the first sent row, and both sent rows' names are
                // read while it is open.
                Click(session, sent + "000/CancelButton");
                Assert.Equal("달빛", Text(sent + "000/RankAndNickName/NickNameLabel"));
                Assert.Equal("초롱", Text(sent + "001/RankAndNickName/NickNameLabel"));
                Click(session, confirm);
                Assert.True(session.RunUntil(() => PlayerSession.Find(TOP + "PF_Dialogue_Common2(Clone)") == null, 300));

                Click(session, F + "TabButtons/ReceiveRequestButton");
                Click(session, received + "/AcceptButton");
                // Read from the second received row before the accept is confirmed.
                Assert.Equal("20/20", Text(received + "#2/FriendCountLabel"));
                Click(session, confirm);
                Assert.Equal("[FFFF00]구름[FFFFFF] 님과 \n친구가 되었습니다.", WaitText(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                // After the accept, the bare received path names a different row, and that row is
                // refused.
                Click(session, received + "/RefusalButton");
                Assert.Equal("[FFFF00]노을[FFFFFF] 님의 친구요청을 거절하시겠습니까?", Text(TOP + "PF_Dialogue_Common2(Clone)/NoticeLabel/NoticeText"));
                Click(session, confirm);
                Assert.True(session.RunUntil(() => PlayerSession.Find(received) == null, 300));
                // With no received request left, the tab's notice icon is gone.
                Assert.Null(PlayerSession.Find(F + "TabButtons/ReceiveRequestButton/PF_NoticeIcon"));
                Click(session, F + "TabButtons/FriendListButton");
                // The accepted player joins the list as its third row, and the count rises to 3.
                Assert.Equal("3", Text(F + "FriendList/FriendCount/Label"));
                Assert.Equal("구름", Text(F + "FriendList/MainPanel/ScrollView/Grid/PF_Item_FriendList(Clone)#3/RankAndNickName/NIckNameLabel"));
            }
        }

        [Fact]
        public void MessagesAreReadAnsweredAndDeleted()
        {
            string item = F + "Message/MainPanel/ScrollView/Grid/PF_Item_Message(Clone)";
            // The reply dialog opens under the scene's own DialoguePanel, not in the top popup
            // layer.
            string reply = F + "DialoguePanel/PF_Dialogue_MessageSendToFriend(Clone)/";
            string confirm = TOP + "PF_Dialogue_Common2(Clone)/Button/ConfirmButton";
            using (PlayerSession session = EnterFriends())
            {
                Click(session, F + "TabButtons/MessageButton");
                // Reading opens the message in the two-button dialog and clears the message tab's
                // notice icon.
                Click(session, item + "/ReadButton");
                Assert.Equal("오늘 같이 레이드 가요!", Text(TOP + "PF_Dialogue_Common2(Clone)/ShowText/ShowTextField"));
                Assert.Null(PlayerSession.Find(F + "TabButtons/MessageButton/PF_NoticeIcon"));
                Click(session, TOP + "PF_Dialogue_Common2(Clone)/Button/ReplyButton");
                Assert.NotNull(session.WaitFor(reply, 300, 10));
                // The reply dialog is addressed to the sender of the message that was read.
                Assert.Equal("[FFFF00]한별[FFFFFF] 에게", Text(reply + "NameLabel/SimpleLabel"));
                session.Type(reply + "InputText", "좋아요");
                Click(session, reply + "Button/SendButton");
                Assert.True(session.RunUntil(() => PlayerSession.Find(reply) == null, 300));

                // Deleting the second message leaves the first one, whose sender is the one read
                // above.
                Click(session, item + "#2/DeleteButton");
                Click(session, confirm);
                Assert.True(session.RunUntil(() => PlayerSession.Find(item + "#2") == null, 300));
                Assert.Equal("한별", Text(item + "/RankAndNickName/NickNameLabel"));

                // Delete-all asks for confirmation first; once it is confirmed, no message row
                // remains.
                Click(session, F + "Message/AllDeleteButton");
                Assert.Equal("모든 메세지를 삭제하시겠습니까?", WaitText(session, TOP + "PF_Dialogue_Common2(Clone)/NoticeLabel/NoticeText"));
                Click(session, confirm);
                Assert.True(session.RunUntil(() => PlayerSession.Find(item) == null, 300));
            }
        }

        [Fact]
        public void ProfileShowsThePlayerAndSendsARequestAndAMessage()
        {
            string profile = TOP + "PF_Profile_Popup(Clone)/";
            string message = TOP + "PF_Dialogue_MessageSendToInviteUser(Clone)/";
            using (PlayerSession session = EnterFriends())
            {
                Click(session, F + "TabButtons/FindFriendButton");
                // Info_Button on a find-friend row opens that player's profile popup.
                Click(session, FIND + "000/Button/Info_Button");
                // The friend request is started before the profile fields are read, and its invite
                // popup opens over the profile.
                Click(session, profile + "FriendAsk_Button");
                Assert.Equal("하늘", Text(profile + "Guild&Rank&NickInfo/Nick_Label"));
                Assert.Equal("Rank. 9", Text(profile + "Guild&Rank&NickInfo/Rank_Label"));
                // The record label holds wins, losses and the win rate with one decimal: 6 wins
                // out of 10 games gives 60.0%.
                Assert.Equal("6승 4패 [48FF00](60.0%)", Text(profile + "PVPRecord_Tab/Record_dynLabel"));
                Click(session, TOP + "PF_RequsetInviteUserPopup(Clone)/Button/ConfirmButton");
                Assert.Equal("친구 요청을 하였습니다.", WaitText(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");

                Click(session, profile + "MessageSend_Button");
                // The profile's message dialog refuses an empty send in the same way as the
                // friend-list dialog.
                Click(session, message + "Button/SendButton");
                Assert.Equal("빈 메세지는 보낼수 없습니다.", WaitText(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                session.Type(message + "InputText", "친구해요");
                Click(session, message + "Button/SendButton");
                Assert.True(session.RunUntil(() => PlayerSession.Find(message) == null, 300));
            }
        }

        /// <summary>
        /// Logs in, closes the popup that opens over the lobby, presses the friend side button, and
        /// waits for FriendScene and its first friend-list row. The caller receives the session and
        /// disposes it.
        /// </summary>
        private PlayerSession EnterFriends()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonFriend");
            Assert.True(session.RunUntil(() => session.SceneName == "FriendScene", 600));
            Assert.NotNull(session.WaitFor(F + "FriendList/MainPanel/ScrollView/Grid/PF_Item_FriendList(Clone)", 600, 10));
            return session;
        }

        /// <summary>
        /// Waits with larger arguments than the equipment tests' Click and steps only 10 times
        /// after clicking. Results that need a server answer are therefore polled with RunUntil or
        /// WaitText.
        /// </summary>
        private static void Click(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 3000, 10) != null, "shown: " + path);
            session.Click(path);
            session.Step(10);
        }

        /// <summary>
        /// Waits with its last argument at 1 instead of 10, then reads through Text.
        /// </summary>
        private static string WaitText(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 600, 1) != null, "shown: " + path);
            return Text(path);
        }

        /// <summary>
        /// Does not wait, so it suits labels already on screen and predicates polled by RunUntil.
        /// </summary>
        private static string Text(string path)
        {
            GameObject go = PlayerSession.Find(path);
            Assert.True(go != null, "shown: " + path);
            return go.GetComponent<UILabel>().text;
        }
    }
}
