// Stand-in for the Effekseer plug-in's EffekseerEmitter: an effect renderer; Play shows nothing here.
using UnityEngine;

public class EffekseerEmitter : MonoBehaviour {
	public void Play() { }
}
