namespace ELRALIN.Component
{
    /// <summary>
    /// JSON answer holding a result.
    /// </summary>
    public class JsonResponse<T>
    {
        public JsonResponse(T result)
        {
            Result = result;
        }

        public T Result { get; private set; }
    }

    /// <summary>
    /// JSON answer holding a result and its errors.
    /// </summary>
    public class JsonResponse<T, TErrors> : JsonResponse<T>
    {
        public JsonResponse(T result, TErrors errors)
            : base(result)
        {
            Errors = errors;
        }

        public TErrors Errors { get; private set; }
    }

    /// <summary>
    /// JSON answer of a validated form: whether it is valid and its errors.
    /// </summary>
    public class JsonValidationResponse<T, TErrors>
    {
        public JsonValidationResponse(T isValid, TErrors errors)
        {
            IsValid = isValid;
            Errors = errors;
        }

        public T IsValid { get; private set; }

        public TErrors Errors { get; private set; }
    }
}
