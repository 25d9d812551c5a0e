namespace Pritelio
{
/// <summary>
/// Abstracts information about the build of this assembly.
/// </summary>
/// <returns>The object representing information about the build of this assembly. </returns>
internal static class BuildDetails
{
    /// <summary>
    /// The changeset of the Mercurial repository from which this assembly was built
    /// </summary>
    /// <returns>The changeset of the Mercurial repository </returns>
    public static readonly string MercurialChangeset = "e0ab1ead2de5";
    
    
    /// <summary>
    /// The path in which the source code of this assembly was located during the build
    /// </summary>
    /// <returns>The path of the source code</returns>
    public static readonly string BuildPath = @"C:\BuildAgent\work\4f9d2f16e48c0a54\MetlinSearch";
    
    /// <summary>
    /// The machine where the build originating this assembly was made
    /// </summary>
    /// <returns>The machine on which this assembly was built</returns>
    public static readonly string BuildMachine = "buildhost.example";
    
    /// <summary>
    /// The time of the build that generated this assembly
    /// </summary>
    /// <returns>The time at which this assembly was generated</returns>
    public static readonly string BuildTime = "12/11/2012 16:35:48";
}
}
