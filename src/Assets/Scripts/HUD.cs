using UnityEngine;

public class HUD : MonoBehaviour
{
	public static HUD instance;
	public GameObject title;
	public GameObject lobby;
	public GameObject win;
	public GameObject lose;

	void Awake()
	{
		instance = this;
	}

	public void GotoTitle()
	{
		Show(title);
	}

	public void GotoLobby()
	{
		Show(lobby);
	}

	public void ShowGameEnd(bool win)
	{
		Show(win ? this.win : lose);
	}

	private void Show(GameObject panel)
	{
		title.SetActive(panel == title);
		lobby.SetActive(panel == lobby);
		this.win.SetActive(panel == this.win);
		lose.SetActive(panel == lose);
	}
}
