/*
 * Gates the popit's scroll animation: _isEntryAnime starts true, so PlayScrollAnime does nothing
 * until AnimeEntryEnd runs, and a running scroll blocks new ones until AnimeScrollEnd clears the
 * flag.
 */
using WeldaNex;
using UnityEngine;

public class UIObjectGacha_Popit : SACustomBehaviour {
  private bool _isScrollAnime;
  private bool _isEntryAnime = true;

  public bool isEntryAnime
  {
    get
    {
      return this._isEntryAnime;
    }
  }

  public bool isScrollAnime
  {
    get
    {
      return this._isScrollAnime;
    }
  }

  public void AnimeEntryEnd()
  {
    this._isEntryAnime = false;
  }

  public void AnimeScrollEnd()
  {
    this._isScrollAnime = false;
  }

  public void PlayScrollAnime()
  {
    if (this._isScrollAnime || this._isEntryAnime)
    {
      return;
    }
    this._isScrollAnime = true;
    this.GetComponent<Animator>().Play("AN_UIPageObjectGacha_Popit_Scroll");
  }
}
