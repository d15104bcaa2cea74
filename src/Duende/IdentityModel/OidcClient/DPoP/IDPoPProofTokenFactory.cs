/*
 * Contract for producing a DPoP proof token from a proof request.
 */
namespace Duende.IdentityModel.OidcClient.DPoP;

public interface IDPoPProofTokenFactory
{
    DPoPProof CreateProofToken(DPoPProofRequest request);
}
