/// <summary>
/// Plain data record of public fields for one sign-in reward, without behavior.
/// </summary>
public class SignInConfig
{
    public string title;
    public int rewardType;
    public int rewardNum;
    public int needDaysType;
    public int needDays;
    public bool newDayResetGet;
    public bool once;
    public bool rewardRandomHero;
}
