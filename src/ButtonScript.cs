using UnityEngine;

public class ButtonScript : MonoBehaviour 
{
	public MenuNavigation_GUI nav;
	
	public void ButtonMethod() 
	{
		Debug.Log("Button has been pressed!");
	}
	
	//This is an example of how to invoke buttons/methods if you have assigned that to the 
	//menu navigation button list.
	void Update()
	{
		// Return triggers the selected entry outside OnGUI, so the invoked method is not run from
		// inside the IMGUI pass.
		if (Input.GetKeyDown(KeyCode.Return) && nav != null)
		{
			nav.InvokeCurrentButton();
		}
	}
}
