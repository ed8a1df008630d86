// Stands in for the platform's game-services sign-in: no account service is reachable here, so nobody is ever signed in.
public static class SignInStandIn
{
    /// <summary>Always false: the sign-in service cannot be reached.</summary>
    public static bool is_signed_in => false;

    /// <summary>No signed-in user, so no name.</summary>
    public static string user_name => null;

    /// <summary>Tries to sign in; the attempt always fails and returns false.</summary>
    public static bool log_in()
    {
        return false;
    }
}
