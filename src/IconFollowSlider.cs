using DG.Tweening;
using UnityEngine;

public class IconFollowSlider : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{

	}
}
