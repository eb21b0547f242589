using UnityEngine;

public class ViewerAnimationManager : AnimationManager {
	
	public ViewerAnimationManager() {}

	/// <summary>
	/// Changes the animator controller.
	/// </summary>
	/// <param name="controller">Controller.</param>
	public void ChangeAnimatorController( RuntimeAnimatorController controller ) {
		// Replaces the controller that the inherited m_Animator uses, so animation switches to the
		// new controller's states.
		m_Animator.runtimeAnimatorController = controller;
	}
}
