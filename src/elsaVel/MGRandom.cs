/*
 * Wraps System.Random with range draws, percentage or ratio coin flips and weighted index
 * selection; it can be seeded for repeatable sequences or built from a shared generator.
 */
using System.Collections.Generic;
using AppDebug = WeldaNex.SADebug;

public class MGRandom{
	private System.Random _random;
	
	public MGRandom( int seed ){//seedからの乱数
		_random = new System.Random(seed);
	}
	
	public MGRandom(){
		_random = WeldaNex.SAUtility.GetThreadSafeRandom();
	}
	
	public int GetNext(){
		return _random.Next();
	}

	//指定した値の範囲のランダム取得
	public int GetRangeNumber(int min , int max){
		return _random.Next(min, max);
	}

	//percentage 10を入れると10の確率でtrue、100なら100の確率でtrue(引数は0<=val<=100確率）
	public bool Lottery(int percentage){
        // The percentage is scaled to a ratio, so 10 becomes 0.1; because NextDouble is below 1.0,
        // 100 always succeeds and 0 never does.
        return Lottery(percentage * 0.01f);
	}

	//ratio 0.1fを入れると10の確率でtrue（引数は0.0f<=val<=1.0f）
	public bool Lottery(float ratio){
		if(_random.NextDouble() < ratio){
			return true;
		}
		return false;
	}

    //指定したリストの中から重み付き抽選を行い、indexを返す
    //[10, 30, 60]なら10%でindex0, 30%でindex1, 60%でindex2が戻り値になる
    //0になる引数を与えない事
    public int LotteryIndex(List<int> ratioList){
        int allRate = 0;

        foreach(int rate in ratioList){
            allRate +=rate;
        }
        
        // The draw is an integer from 1 to the total inclusive. For [10, 30, 60] it lies in
        // 1..100, and a draw of 35 passes the running sums 10 and then 40, returning index 1.
        allRate = GetRangeNumber( 1 , allRate + 1);
        
        int nowRatio = 0;
        for(int i = 0; i < ratioList.Count; i++){
            nowRatio += ratioList[i];

            if(allRate <= nowRatio){
                return i;
            }
        }
        return ratioList.Count -1;
    }
}
