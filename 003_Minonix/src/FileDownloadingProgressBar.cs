/*
 * Shows asset download progress from HeroesAssetManager. Update polls its byte counters every
 * frame and hides the content while the total is zero; otherwise it passes both counts to
 * SetProgress, which sets the bar fraction and the text.
 */
using Minonix.Client.Common;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

public class FileDownloadingProgressBar : MonoBehaviour
{
	[SerializeField] private tk2dUIProgressBar _progressBar;
	[SerializeField] private Text _percentText;
	[SerializeField] private Text _nameText;
	[SerializeField] private GameObject _content;

	private float _progress;
	private string _infoString;

	public void SetName(string name)
	{
		_nameText.text = name;
	}

	public void SetProgress(long currentValue, long totalValue)
	{
		_progress = (float)currentValue / (float)totalValue;

		if (_percentText != null)
		{
			// Both counts are shown in millions of bytes with two decimals: 1,234,567 gives
			// 123.4567, which rounds to 123 and then becomes 1.23.
			_percentText.text = (Mathf.RoundToInt(currentValue / 10000f) / 100f) + "/" + (Mathf.RoundToInt(totalValue / 10000f) / 100f);
		}
		if (_progressBar != null)
			_progressBar.Value = _progress;
	}

	void OnEnable()
	{
		Update();
	}

	private void Update()
	{
		if (HeroesAssetManager.Instance.BytesTotal != 0)
		{
			_content.SetActive(true);
			SetProgress(HeroesAssetManager.Instance.BytesDownloaded, HeroesAssetManager.Instance.BytesTotal);
		}
		else
		{
			_content.SetActive(false);
		}
	}
}
