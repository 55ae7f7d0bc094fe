namespace SmaPri.Server.WebApi.Exception
{
    public enum BadRequest
    {
        /// <summary>
        /// Codes in the 3000 range for rejected requests; the values are part of the response
        /// contract.
        /// </summary>
        BadNotFoundMultipart = 3000,
        BadInvalidInputValue = 3001,
        BadFilenameTooLong = 3002,
        BadNotFoundData = 3003,
        BadNotFoundUploadFile = 3004,
    }
}
