/*
 * Persists conversion requests and a registry of converter instances identified by Guid, through
 * which queued requests are handed out and marked processing or complete.
 */
using System;
using System.Collections.Generic;

namespace FormConversion.Shared.Contracts {
    public interface IConversionRequestRepository {
        void ConversionRequestDelete(IFormConversionRequest request);

        /// <summary>
        /// Levels are passed as one string rather than a collection.
        /// </summary>
        List<IFormConversionRequest> ConversionRequestList(string levels);
        List<IFormConversionRequest> ConversionRequestListByDocSetId(string singleRequestDocSetId);
        List<IFormConversionRequest> ConversionRequestListByDocSet(string singleRequestDocSet);

        /// <summary>
        /// Fetches the queued request for the given converter instance.
        /// </summary>
        IFormConversionRequest QueuedConversionRequest(Guid converterInstance);

        void RegisterConverterInstance(Guid converterInstance);
        void UnRegisterConverterInstance(Guid converterInstance);
        /// <summary>
        /// A queued request is addressed by both the instance Guid and its integer request id
        /// number, for the processing mark and the complete mark alike.
        /// </summary>
        void SetQueuedRequestProcessing(Guid converterInstance, int conversionRequestIdNumber);
        void SetQueuedRequestComplete(Guid converterInstance, int conversionRequestIdNumber);
        /// <summary>
        /// Reports whether the Guid is currently registered.
        /// </summary>
        bool IsRegistered(Guid converterInstance);
    }
}
