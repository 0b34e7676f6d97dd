using UnityEngine;
using DG.Tweening;

/// <summary>
/// Cycles the material through half-brightness red, green and yellow, 0.3 s each, looping until
/// the door is destroyed.
/// </summary>
public class ColorDoor : MonoBehaviour 
{
	private Material mat;
	
	void Start () 
	{
		// Reading .material gives this renderer its own material instance, so other doors sharing
		// the asset are not tinted.
		mat = GetComponent<Renderer>().material;
		Sequence sqMaterial = DOTween.Sequence();
		sqMaterial.Append( mat.DOColor(Color.red * 0.5f, 0.3f) );
		sqMaterial.Append( mat.DOColor(Color.green * 0.5f, 0.3f) );
		sqMaterial.Append( mat.DOColor(Color.yellow * 0.5f, 0.3f) );
		sqMaterial.SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear).SetId(this);
	}

	void OnDestroy ()
	{
		DOTween.Kill(this);
		Destroy(mat);
	}

}
