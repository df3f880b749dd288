/*
 * A UIItem with an extra index label; its Start and Update are empty.
 */
using UnityEngine;

public class UIRankItem : UIItem
{
	public UILabel indexLabel;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
