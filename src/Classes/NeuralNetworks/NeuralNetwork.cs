/*
 * Trains a freshly built `NNModule` by mini-batch Adam on mean-squared-error loss. `Train` first
 * disposes any tensors and module left from an earlier call. It then copies the jagged rows into a
 * rows-by-columns tensor, stores the targets as one column, and creates one weight of 1 per row.
 * Each epoch draws a random row permutation and walks it in slices of `batchSize`, gathering the
 * matching inputs, targets and weights, then stepping the optimizer on the weighted mean loss. The
 * trained module and data tensors stay in fields after the call returns.
 */
using System;
using TorchSharp;
using System.Linq;
using TorchSharp.Modules;

namespace DalraTra.Classes.NeuralNetworks
{
    internal class NeuralNetwork
    {
        /// <summary>
        /// Owned here until the next `Train` disposes and replaces it.
        /// </summary>
        private NNModule? _module;
        private torch.Tensor? _xt;
        private torch.Tensor? _yt;
        private torch.Tensor? _wt;

        public void Train(NeuralNetworkSetup settings, float[][] x, float[] y)
        {
            var device = settings.GPU ? torch.CUDA : torch.CPU;
            _xt?.Dispose(); _yt?.Dispose(); _wt?.Dispose(); _module?.Dispose();
            // `x` needs at least one row, since `x[0]` supplies the column count. The flat
            // row-major array is read as rows of that length.
            var flatX = x.SelectMany(row => row).ToArray();
            Int64 rowCnt = x.Length;
            Int64 columnCnt = x[0].Length;
            _xt = torch.tensor(flatX, rowCnt, columnCnt, device: device);
            // One target column per row, the shape of the module's output that mse_loss compares.
            _yt = torch.tensor(y, y.Length, 1, device: device);
            // All weights are 1.
            _wt = torch.ones(y.Length, device: device);

            _module = new NNModule();
            _module.setup(settings);
            // The module goes to the device before Adam captures its parameters, since to()
            // replaces the parameter objects.
            _module.to(device);
            using var adam = torch.optim.Adam(_module.parameters(), settings.learningRate);
            using var functionalMseLoss = torch.nn.functional.mse_loss(_xt, _yt);
            

            for (int epoch = 0; epoch < settings.epochs; epoch++)
            {
                var limit = _xt.size(0);
                using (var randPerm = torch.randperm(limit, device: device))
                {
                    // Example: 300 rows with `batchSize` 128 give slices [0,128), [128,256) and
                    // [256,300), the last one holding 44 rows.
                    for(int batchRow = 0; batchRow < _xt.size(0); batchRow += settings.batchSize)
                    {
                        Scalar start = batchRow;
                        Scalar end = Math.Min(batchRow + settings.batchSize, _xt.size(0));
                        using (var idx = torch.arange(start, end, device: device))
                        {
                            // Mapping slice positions through the permutation visits every row
                            // once per epoch in a new random order.
                            using (var batchIdx = randPerm.index_select(0, idx))
                            {
                                using (var batchX = _xt.index_select(0, batchIdx))
                                {
                                    using (var batchY = _yt.index_select(0, batchIdx))
                                    {
                                        using (var batchW = _wt.index_select(0, batchIdx))
                                        {
                                            using (var prediction = _module.forward(batchX))
                                            {
                                                using (var loss = torch.nn.functional.mse_loss(prediction, batchY))
                                                {
                                                    // `mse_loss` returns the batch mean as a scalar, so
                                                    // each element of `weighted` is that loss times its
                                                    // row's weight; with all-ones weights, the mean
                                                    // below equals the loss.
                                                    using (var weighted = loss * batchW)
                                                    {
                                                        using (var meanedWeighted = weighted.mean())
                                                        {
                                                            // Gradients are cleared before `backward` so this
                                                            // step uses only this batch's gradients.
                                                            adam.zero_grad();
                                                            meanedWeighted.backward();
                                                            adam.step();
                                                            GC.Collect(0);
                                                            var tmp = loss.item<float>().ToString();
                                                        }
                                                    }
                                                }                                                
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
        }
    }
}
