// The start: does Unity's part for the game's scripts. Scene.Build makes what the scene and the prefabs
// would hold (art left blank), then the game runs in frames of 1/60 s until it ends or reaches its cap.
// dotnet run --project example -- <difficulty 0-3, or 4 online> [unit id]
using UnityEngine;

int difficulty = args.Length > 0 ? int.Parse(args[0]) : -1;
if(difficulty < 0 || difficulty > 4)
{
	System.Console.WriteLine("usage: dotnet run --project example -- <difficulty 0-3, or 4 online> [unit id]");
	return 1;
}
int unit = args.Length > 1 ? int.Parse(args[1]) : 0;
Scene.Build();
if(difficulty == 4) Scene.Online(unit);
DFE gm = DFE.instance;
gm.StartGame(difficulty);
if(difficulty == 4) System.Console.WriteLine("Teams: " + gm.teamNameA + " vs " + gm.teamNameB);
if(args.Length > 1) gm.Control(unit);

float cap = 900f;
float roundTime = gm.roundTime;
while(gm.gameRunning && gm.gameTime < cap)
{
	Engine.Step(1f / 60f);
	if(gm.roundTime > roundTime)
	{
		System.Console.WriteLine($"{gm.gameTime,6:0.0} s  left: money {gm.leftMoney} income {gm.leftIncome} population {gm.leftPopulation} troops {gm.teamA.Count} hp {gm.hpBarA:0.00}"
			+ $"  |  right: money {gm.rightMoney} income {gm.rightIncome} population {gm.rightPopulation} troops {gm.teamB.Count} hp {gm.hpBarB:0.00}");
	}
	roundTime = gm.roundTime;
}
if(gm.gameRunning) System.Console.WriteLine($"Cap of {cap} s of game time reached: no side won");
System.Console.WriteLine("HUD shows: " + Scene.Shown());
foreach(int[] score in GameCenter.reported) System.Console.WriteLine($"Game Center got: {score[0]} s at difficulty {score[1]}");
if(GameCenter.reported.Count == 0) System.Console.WriteLine("Game Center got no score");
gm.LeaveGame();
System.Console.WriteLine("After leaving, HUD shows: " + Scene.Shown());
return 0;

public static class Scene
{
	// What Unity's scene and prefabs would hold.
	public static void Build()
	{
		Engine.Clear();
		GameObject game = new GameObject("Game");
		game.AddComponent<PhotonView>();
		game.AddComponent<NetGame>().gm = game.AddComponent<DFE>();

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<tk2dCamera>();
		GameCamera gameCamera = camera.AddComponent<GameCamera>();
		gameCamera.uiCamera = camera.AddComponent<Camera>();
		gameCamera.isLeft = 1;

		new GameObject("Ground").AddComponent<tk2dTiledSprite>().spriteNames = new string[] { "terrain1", "terrain2", "terrain3", "terrain4" };
		new GameObject("msgPos").transform.localPosition = new Vector3(-400f, 0f);

		HUD hud = new GameObject("HUD").AddComponent<HUD>();
		hud.title = Child(hud.gameObject, "title");
		hud.lobby = Child(hud.gameObject, "lobby");
		hud.win = Child(hud.gameObject, "win");
		hud.lose = Child(hud.gameObject, "lose");
		foreach(GameObject panel in Panels()) panel.SetActive(false);

		foreach(EntityInfo info in new Grid().entities)
		{
			foreach(string side in new string[] { "A", "B" })
			{
				GameObject troop = Prefab("Prefabs/" + side + info.ss);
				troop.AddComponent<Troop>().id = info.id;
				troop.AddComponent<PhotonView>();
				troop.AddComponent<tk2dSprite>();
				troop.AddComponent<tk2dSpriteAnimator>();
			}
		}
		string[] attacks = { "melee", "thunderball", "storm", "fireball" };
		float[] speeds = { 12f, 8f, 6f, 8f };
		for(int i = 0; i < attacks.Length; i++)
		{
			GameObject attack = Prefab("Prefabs/" + attacks[i]);
			attack.AddComponent<Attack>().speed = speeds[i];
			attack.AddComponent<tk2dSprite>();
		}

		GameObject msg = Prefab("msg");
		EmojiMsg emoji = msg.AddComponent<EmojiMsg>();
		emoji.bg = Child(msg, "bg").AddComponent<UISprite>();
		emoji.sprite = Child(msg, "sprite").AddComponent<UISprite>();
	}

	// What Photon's server would set up: a room of two players, the local one its master, each with its Player.
	public static void Online(int unit)
	{
		PhotonNetwork.offlineMode = false;
		PhotonNetwork.playerList = new PhotonPlayer[] { PhotonNetwork.player, new PhotonPlayer("Rival") };
		AddPlayer(1, PhotonNetwork.player).id = unit;
		AddPlayer(0, PhotonNetwork.playerList[1]);
	}

	public static string Shown()
	{
		foreach(GameObject panel in Panels())
		{
			if(panel.activeSelf) return panel.name;
		}
		return "nothing";
	}

	private static GameObject[] Panels()
	{
		return new GameObject[] { HUD.instance.title, HUD.instance.lobby, HUD.instance.win, HUD.instance.lose };
	}

	private static Player AddPlayer(int isLeft, PhotonPlayer owner)
	{
		GameObject go = new GameObject("Player");
		go.AddComponent<PhotonView>().owner = owner;
		Player player = go.AddComponent<Player>();
		player.isLeft = isLeft;
		return player;
	}

	private static GameObject Prefab(string path)
	{
		GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Add(path, prefab);
		return prefab;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
