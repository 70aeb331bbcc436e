/*
 * Holds one party slot: its servant, the hero it was built for, and the cost cached against that
 * hero.
 */
using UnityEngine;
public class UIDataServantCellInfo
{
	private int _affinityCost;
	public int _uniqID;
	private ParsedData_ServantUniq _servant;
	public int _partyID=-1;
	public int _heroID=-1;
	public int _indexID=-1;
	public UIDataServantCellInfo(){
	}

	public void SetServant(ParsedData_ServantUniq servant){
		this._servant = servant;
        if (this._servant == null) {
            this._uniqID = 0;
        } else {
		    this._uniqID = this._servant._uniqID;
        }
	}

	public int AffinityCost{
		get{ return this._affinityCost;}
	}

	public int Cost{
		get{ 
			// With a servant and _heroID above 0, this returns the cost cached by SetHeroID.
			// SetServant does not refresh that cost, so SetHeroID must follow any servant change
			// for Cost to match.
			return (this._servant == null) ? 0 : ((this._heroID>0) ? _affinityCost : this._servant.COST);
		}
	}

    public int OriginalCost
    {
        get { return (this._servant == null) ? 0 : this._servant.COST; }
    }

	public int HeroID{
		get{ return this._heroID; }
	}

	public ParsedData_ServantUniq Servant{
		get { return this._servant; }
	}

	public void SetHeroID(ParsedData_ServantUniq hero){
		// A null hero resets _heroID to -1, so Cost falls back to the servant's plain COST.
		this._heroID = (hero == null) ? -1 : hero.Code;
		if (hero != null && _servant != null) {
			_affinityCost = _servant.GetAffinityCost (hero);
		}
	}
}
