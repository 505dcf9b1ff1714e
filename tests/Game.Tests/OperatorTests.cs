using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The operators on the server stand-in's data: the first choice of an operator (the list, an
    /// operator's info, the choice sent and the lobby again).
    /// </summary>
    public class OperatorTests : IClassFixture<ServerFixture>
    {
        private const string CENTER = "UIRoot/AnchorCenter/";
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string OPERATOR = "OperatorScene/UI Root/";
        private readonly GameServerStandIn server;

        public OperatorTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void FirstOperatorIsChosen()
        {
            server.SetAnswer("page/Operator/operatorFirstDataLoad.aspx", Answer("operator-first-select.json"));
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonOperator");
                Assert.Equal("세라", Label(session, OPERATOR + "OperatorFirstSelect/OperatorList/Operator1/NameLabel"));
                Assert.Equal("리나", Label(session, OPERATOR + "OperatorFirstSelect/OperatorList/Operator2/NameLabel"));
                Click(session, OPERATOR + "OperatorFirstSelect/OperatorList/Operator2");
                Assert.Equal("화성 / 19 / 160cm", Label(session, OPERATOR + "OperatorFirstInfo/InfoPanel/ProfileLabel"));
                Assert.Equal("루나 보급", Label(session, OPERATOR + "OperatorFirstInfo/InfoPanel/ActiveSkill/NameLabel"));
                Click(session, OPERATOR + "OperatorFirstInfo/Buttons/SelectButton");
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 600), "MainScene loaded");
                Assert.Equal(1, server.Requests.Count(r => r.Contains("operatorSelectUpdate")));
                Assert.Equal(1, OperatorDataManager.Ins.playerOperator.Single(x => x.is_select == 1).operator_uid);
            }
        }

        private PlayerSession OpenLobby()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            session.LoadScene("StartScene");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
            Click(session, CENTER + "buttonGuest");
            Click(session, CENTER + "pfLoginWarning(Clone)/buttonOK");
            Click(session, CENTER + "pfServerSelect(Clone)/StartButton");
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            return session;
        }

        private static string Answer(string file)
        {
            return System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "answers", file));
        }

        private static string Label(PlayerSession session, string aPath)
        {
            GameObject go = session.WaitFor(aPath, 600, 10);
            Assert.True(go != null, "shown: " + aPath);
            return go.GetComponent<UILabel>().text;
        }

        private static void Click(PlayerSession session, string aPath)
        {
            Assert.True(session.WaitFor(aPath, 3000, 10) != null, "shown: " + aPath);
            session.Click(aPath);
        }
    }
}
