using Xunit;

// The stand-in engine and the game keep static state: tests that use them run one at a time.
[CollectionDefinition("Unity", DisableParallelization = true)]
public class UnityCollection { }
