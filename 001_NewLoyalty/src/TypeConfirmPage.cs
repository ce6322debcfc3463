/// <summary>
/// Confirmation page variants for an email, tax code or phone number that already exists.
/// </summary>
public enum TypeConfirmPage
{
    EMAIL_ESISTENTE,
    CF_ESISTENTE,
    NUMBERPHONE_ESISTENTE
}
