/// <summary>
/// Generic base for profile factories whose members are only defaults: Profile returns a field
/// nothing here assigns, ProfileFromJSON returns null, and InitProfile and SaveProfile do nothing
/// unless a subclass overrides them.
/// </summary>
public class ProfileFactory<T> where T : UserProfile {

    protected T profile;

    public ProfileFactory() { }


    public virtual T Profile
    {
        get
        {
            return profile;
        }
    }
    public virtual T ProfileFromJSON(string JSON)
    {
        return null;
    }

    public virtual void InitProfile() { }
    public virtual void SaveProfile() { }
}
