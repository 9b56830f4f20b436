using UnityEngine;

/// <summary>
/// The data of one item that is dragged or unlocked. The scene sets the IDs and links; the rest the
/// item takes from itself when it wakes.
/// </summary>
public class ObjManager : MonoBehaviour
{
	public int myID, myGroup;
	public ParticleSystem myParticle;
	public bool isDragable;
	public GameObject myPart, obj, btn;

	public GameObject Iam;
	public CanvasGroup myCanvasGroup;
	public RectTransform myRectT;
	public Vector3 myStartPos, objStartPos;

	void Awake()
	{
		Iam = gameObject;
		myCanvasGroup = GetComponent<CanvasGroup>();
		myRectT = GetComponent<RectTransform>();
		myStartPos = transform.localPosition;
		if (obj != null)
			objStartPos = obj.transform.localPosition;
	}
}
