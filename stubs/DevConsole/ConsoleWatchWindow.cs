// Stand-in for the developer console's ConsoleWatchWindow: a small window the console keeps
// open, updated every frame (OnUpdate) and drawn (OnDrawWindow) below its title; a minimized
// window shows only its title. The base window only lets itself be dragged.
using UnityEngine;

public class ConsoleWatchWindow
{
	public Rect rect;
	public bool minimized;
	// The window's inside, in the window's own coordinates.
	protected Rect dragArea;

	public ConsoleWatchWindow(Rect size, bool minimized)
	{
		rect = size;
		this.minimized = minimized;
		dragArea = new Rect(0, 0, size.width, size.height);
	}

	protected virtual string Title
	{
		get { return "Watch Window"; }
	}

	// Keeps the window on the screen.
	public virtual void OnUpdate()
	{
		rect.x = Mathf.Clamp(rect.x, 0, Mathf.Max(0, Screen.width - rect.width));
		rect.y = Mathf.Clamp(rect.y, 0, Mathf.Max(0, Screen.height - rect.height));
	}

	protected virtual void OnDrawWindow(int ID)
	{
		GUI.DragWindow(dragArea);
	}

	internal void Draw(int ID)
	{
		GUI.Label(new Rect(rect.x, rect.y, rect.width, 20), Title);
		if (!minimized)
		{
			OnDrawWindow(ID);
		}
	}
}
