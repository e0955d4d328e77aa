/*
 * Each public method emits its own particle system's set count of particles and then raises a
 * static event. Both events are shared by every instance of this class.
 */
using UnityEngine;

public class ScratchCardEvents : MonoBehaviour {

	public ParticleSystem packOpenParticles;
	public int packOpenEmitCount;

	public ParticleSystem newCritterParticles;
	public int newCritterEmitCount;

	public delegate void ScratchCardEvent ();
	public static event ScratchCardEvent e_packOpened;
	public static event ScratchCardEvent e_newCritter;

	public void PackOpenParticles () {
		packOpenParticles.Emit(packOpenEmitCount);

		// The null check skips raising the event when nothing has subscribed.
		if(e_packOpened != null) e_packOpened();
	}

	public void NewCritterParticles () {
		newCritterParticles.Emit(newCritterEmitCount);

		if(e_newCritter != null) e_newCritter();
	}
}
