using UnityEngine;
using Xunit;

// The jobs of shared/JOBS.md, each run through the example's scene, then the rules that they rest on.
public class GameTests
{
	private static DFE Play(int difficulty)
	{
		Scene.Build();
		DFE.instance.StartGame(difficulty);
		return DFE.instance;
	}

	private static void Run(float seconds, System.Func<bool> until = null)
	{
		for(int i = 0; i < seconds * 60f && (until == null || !until()); i++) Engine.Step(1f / 60f);
	}

	private static Troop Spawn(string prefab, float x)
	{
		return PhotonNetwork.InstantiateSceneObject(prefab, new Vector3(x, 0f), Quaternion.identity, 0, null).GetComponent<Troop>();
	}

	private static Attack Launch(Troop from, Troop target)
	{
		Attack attack = GameObjectPool.Instantiate<Attack>("Prefabs/melee", DFE.instance.transform, Vector3.zero);
		attack.InitAttack(from, target);
		attack.transData.x = target.transData.x;
		attack.game = DFE.instance;
		return attack;
	}

	[Fact]
	public void SinglePlayerBattlePlaysRoundsAndTheAICountersThePlayer()
	{
		SoundManager.played.Clear();
		DFE gm = Play(2);
		Assert.True(PhotonNetwork.offlineMode);
		Assert.InRange(GameObject.Find("Ground").GetComponent<tk2dTiledSprite>().spriteId, 0, 3);
		Assert.Equal("A17(Clone)", gm.bossA.name);
		Assert.Equal("B17(Clone)", gm.bossB.name);
		gm.leftMoney = 1000;
		Run(5.5f);
		Assert.Equal(new[] { "timer", "timer", "timer", "timer", "cheer" }, SoundManager.played.FindAll(s => s == "timer" || s == "cheer"));
		Assert.Equal(3, gm.p2[0]);
		Assert.True(gm.teamA.Count > 1 && gm.teamB.Count > 1);
		Run(30f);
		Assert.Equal(2, SoundManager.played.FindAll(s => s == "cheer").Count);
		gm.bossB.hp = gm.bossB.mhp / 2;
		Engine.Step(1f / 60f);
		Assert.Equal(0.5f, gm.hpBarB);
	}

	[Fact]
	public void ControlChoosesTheUnitThatTheLeftSideBuys()
	{
		DFE gm = Play(0);
		gm.Control(5);
		Run(6f);
		Assert.Contains(gm.teamA, t => t.id == 5 && t.name == "A12(Clone)");
		Assert.All(gm.teamA, t => Assert.True(t.id == 5 || t == gm.bossA));
	}

	[Fact]
	public void TroopsFightAndTheLoserDiesLeavesItsTeamAndIsDestroyed()
	{
		DFE gm = Play(1);
		gm.Control(17);
		Troop mage = Spawn("Prefabs/A5", -1f);
		Troop newbie = Spawn("Prefabs/B6", 1f);
		Assert.Equal(210f, mage.hp);
		Run(3f, () => newbie.hp <= 0);
		Assert.Equal("attack", mage.GetComponent<tk2dSpriteAnimator>().clip);
		Assert.Equal("dead", newbie.GetComponent<tk2dSpriteAnimator>().clip);
		Assert.DoesNotContain(newbie, gm.teamB);
		Run(1f);
		Assert.True(newbie == null);
	}

	[Fact]
	public void ABossDeathShowsTheWinPanelStopsTheGameAndReportsTheScore()
	{
		GameCenter.reported.Clear();
		DFE gm = Play(2);
		Run(2.5f);
		gm.bossB.hit(1f, 100000);
		Assert.False(gm.gameRunning);
		Assert.Equal("win", Scene.Shown());
		Assert.Equal(new[] { 2, 2 }, GameCenter.reported[0]);
	}

	[Fact]
	public void LeavingDestroysTheTroopsAndGoesToTheTitle()
	{
		DFE gm = Play(0);
		Run(6f);
		Troop troop = gm.teamA[1];
		gm.LeaveGame();
		Assert.True(gm.bossA == null && troop == null);
		Assert.Empty(PhotonNetwork.playerList);
		Assert.Equal("title", Scene.Shown());
	}

	[Fact]
	public void AnOnlineMatchSendsTheMastersStateToTheOtherClientAndLeavesToTheLobby()
	{
		Scene.Build();
		Scene.Online(5);
		DFE gm = DFE.instance;
		gm.StartGame(4);
		Assert.Equal("Player", gm.teamNameA);
		Assert.Equal("Rival", gm.teamNameB);
		Run(6f);
		Assert.Contains(gm.teamA, t => t.id == 5);
		PhotonNetwork.sent.Clear();
		gm.teamA[1].hit(1f, 100000);
		Assert.Equal(new[] { "die OthersBuffered " }, PhotonNetwork.sent);

		PhotonStream stream = new PhotonStream { isWriting = true };
		gm.GetComponent<PhotonView>().SerializeView(stream);
		GameObject.Find("Player").GetComponent<PhotonView>().SerializeView(stream);
		stream.isWriting = false;
		GameObject other = new GameObject("Other client");
		PhotonView view = other.AddComponent<PhotonView>();
		NetGame net = other.AddComponent<NetGame>();
		net.gm = other.AddComponent<DFE>();
		Player player = other.AddComponent<Player>();
		view.SerializeView(stream);
		Assert.Equal(new object[] { gm.leftMoney, gm.rightIncome, gm.hpBarA, gm.teamNameB }, new object[] { net.gm.leftMoney, net.gm.rightIncome, net.gm.hpBarA, net.gm.teamNameB });
		Assert.Equal(new[] { 5, 1, 1 }, new[] { player.id, player.selected, player.isLeft });

		gm.LeaveGame();
		Assert.Equal("lobby", Scene.Shown());
	}

	[Fact]
	public void AnEmojiShowsBesideThePlayerSlidesToTheMiddleFadesAndGoesBackToThePool()
	{
		Scene.Build();
		Scene.Online(0);
		Run(0.1f);
		PhotonNetwork.sent.Clear();
		GameObject.Find("Player").GetComponent<Player>().ShowEmoji(3);
		Assert.Equal(new[] { "ShowEmoji Others 3" }, PhotonNetwork.sent);
		GameObject msg = GameObject.Find("msg(Clone)");
		EmojiMsg emoji = msg.GetComponent<EmojiMsg>();
		Assert.Equal("stamp3", emoji.sprite.spriteName);
		Assert.Equal(-400f, msg.transform.localPosition.x);
		Run(0.5f);
		Assert.Equal(1f, msg.transform.localScale.x);
		Assert.InRange(msg.transform.localPosition.x, -390f, -300f);
		Assert.Equal(1f, emoji.bg.alpha);
		Run(1f);
		Assert.Equal(0f, emoji.bg.alpha);
		Assert.False(msg.activeSelf);
	}

	[Fact]
	public void TheCameraFollowsTheFrontTroopPansOnADragAndZooms()
	{
		DFE gm = Play(1);
		gm.Control(17);
		Troop front = Spawn("Prefabs/A6", -2f);
		Run(3f);
		Transform camera = GameCamera.instance.transform;
		Assert.InRange(camera.position.x - front.transform.position.x, -0.5f, 0.5f);

		float x = camera.position.x;
		Input.buttonDown = Input.buttonHeld = 0;
		Engine.Step(1f / 60f);
		Input.mousePosition = new Vector3(100f, 0f);
		Engine.Step(1f / 60f);
		Input.buttonHeld = -1;
		Run(1f);
		Assert.InRange(GameCamera.instance.freeTime, 0.9f, 1.1f);
		Assert.InRange(camera.position.x - x, -1.6f, -1.4f);

		tk2dCamera tk2d = camera.GetComponent<tk2dCamera>();
		Assert.InRange(tk2d.CameraSettings.orthographicPixelsPerMeter, 270f, 280f);
		for(int i = 0; i < 3; i++)
		{
			Input.scrollWheel = 1f;
			Engine.Step(1f / 60f);
		}
		EasyTouch.Pinch(-20f);
		Run(3f);
		Assert.InRange(tk2d.CameraSettings.orthographicPixelsPerMeter, 259f, 261f);
	}

	[Fact]
	public void TheSceneListStepsWhatItHoldsAndClearingDestroysThem()
	{
		DFE gm = Play(1);
		Troop kept = Spawn("Prefabs/A6", 0f);
		Troop removed = Spawn("Prefabs/B6", 1f);
		gm.AddChild(kept);
		gm.AddChild(removed);
		gm.RemoveChild(removed);
		gm.Step();
		gm.ClearChild();
		Assert.True(kept == null);
		Assert.False(removed == null);
	}

	[Fact]
	public void FirstRoundPaysTheIncomeRefillsPopulationAndAnUnknownUnitBuysNothing()
	{
		DFE gm = Play(1);
		gm.Control(17);
		Run(5.5f);
		Assert.Equal(500, gm.leftMoney);
		Assert.Equal(80, gm.leftPopulation);
		Assert.Single(gm.teamA);
		Assert.True(gm.rightMoney < 500);
	}

	[Fact]
	public void BuyingStopsWhenPopulationOrMoneyRunsOutAndIncomeIsCapped()
	{
		DFE gm = Play(1);
		gm.Control(14);
		gm.leftMoney = 10000;
		gm.leftPopulation = 9;
		gm.leftIncome = 7950;
		Run(1f);
		Assert.Equal(new[] { 8400, 1, 8000, 3 }, new[] { gm.leftMoney, gm.leftPopulation, gm.leftIncome, gm.teamA.Count });
		gm.leftMoney = 1000;
		gm.leftPopulation = 80;
		Run(1f);
		Assert.Equal(new[] { 200, 76, 4 }, new[] { gm.leftMoney, gm.leftPopulation, gm.teamA.Count });
	}

	[Fact]
	public void DifficultyZeroPaysThePlayerMoreAndThreeStrengthensTheAI()
	{
		Assert.Equal(600, Play(0).leftIncome);
		DFE gm = Play(3);
		Assert.Equal(new[] { 500, 650 }, new[] { gm.leftIncome, gm.rightIncome });
		Assert.Equal(4500f, gm.bossB.hp);
	}

	[Fact]
	public void AnAttackDealsDamageByArmourTypeLessArmourAndEndsWithItsTarget()
	{
		Play(1);
		Troop ninja = Spawn("Prefabs/A12", 0f);
		Troop newbie = Spawn("Prefabs/B6", 5f);
		Troop samurai = Spawn("Prefabs/B13", -5f);
		Attack first = Launch(ninja, newbie);
		Launch(ninja, samurai);
		Engine.Step(1f / 60f);
		Assert.Equal(45f - 22f, newbie.hp);
		Assert.Equal(96f - (10f - 1f), samurai.hp);
		Assert.False(first.gameObject.activeSelf);

		Attack stray = Launch(ninja, newbie);
		PhotonNetwork.Destroy(newbie.gameObject);
		Engine.Step(1f / 60f);
		Assert.False(stray.gameObject.activeSelf);
	}

	[Fact]
	public void OverlappingTroopsPushApart()
	{
		Play(1);
		Troop a = Spawn("Prefabs/A6", 0f);
		Troop b = Spawn("Prefabs/A6", 0.1f);
		Engine.Step(1f / 60f);
		Assert.InRange(b.transData.x - a.transData.x, 0.15f, 0.19f);
	}

	[Theory]
	[InlineData(1, true, "lose")]
	[InlineData(0, true, "win")]
	[InlineData(0, false, "lose")]
	public void TheCameraSideDecidesWinOrLose(int isLeft, bool leftBossDies, string panel)
	{
		DFE gm = Play(1);
		Engine.Step(1f / 60f);
		GameCamera.instance.isLeft = isLeft;
		(leftBossDies ? gm.bossA : gm.bossB).hit(1f, 100000);
		Assert.Equal(panel, Scene.Shown());
	}
}
