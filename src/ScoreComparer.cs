using System.Collections;

/// <summary>
/// Implements IComparer to sort players in the end screen
/// </summary>
public class ScoreComparer : IComparer  {
    int IComparer.Compare(object x, object y) {
        TikiPlayer playerOne = (TikiPlayer)x;
        TikiPlayer playerTwo = (TikiPlayer)y;
        
        if(playerOne.TotalScore == playerTwo.TotalScore)
            return 0;
        else if(playerOne.TotalScore > playerTwo.TotalScore)
            return 1;
        else if(playerOne.TotalScore < playerTwo.TotalScore)
            return -1;
        else
            return 0;
    }
}
